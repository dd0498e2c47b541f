// Replacement (not the asset) of Control Freak's touch controls: zones that are shown or hidden, and
// CFInput reading the engine's input.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public TouchZone[] touchZones;
}

public class TouchZone
{
	public float axisValScale = 1;
	public bool visible = true;

	public void Show(bool skipAnim) => visible = true;
	public void Hide(bool skipAnim) => visible = false;
}

public static class CFInput
{
	public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
	public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
}
