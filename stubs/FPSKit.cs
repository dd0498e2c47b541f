// Replacement (not the asset) of the FPS kit's player and AI scripts: only the player's hit points are
// kept; the others are plain behaviours whose enabled the game switches.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float hitPoints = 100;

	public void ApplyDamage(float damage) => hitPoints -= damage;
}

public class InputControl : MonoBehaviour { }

public class SmoothMouseLook : MonoBehaviour { }

public class AdvanceAI : MonoBehaviour { }

public class NPCAttack : MonoBehaviour { }
