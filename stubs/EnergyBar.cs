// Replacement (not the asset) of the EnergyBar HUD bar: it holds the value it shows.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent;
}
