using UnityEngine;

/// <summary>
/// The tank's cannon movement; DamageManager only holds a reference to it.
/// </summary>
public class EnemyTankCannonMovement : MonoBehaviour
{
}
