/*
 * Toggles between a rocket launcher and another weapon when N is pressed, read from both Input and
 * CFInput. Each press flips one flag, and everything follows from it: which weapon object is
 * active, whether LauncherFire on this object runs, whether touch zones 1 to 5 are shown, and
 * whether the two ammo GUIText labels are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeWeapon : MonoBehaviour
{
	
	public GameObject rpgObject;
	public GameObject otherWeapon;
	
	/// <summary>
	/// True while the launcher is selected; it starts false, so the first press switches to the
	/// launcher.
	/// </summary>
	bool hideWeapon;

	public TouchController tocherController;


	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.N) || CFInput.GetKeyDown(KeyCode.N))
		{
			hideWeapon = !hideWeapon;
			
			rpgObject.SetActive(hideWeapon);
			otherWeapon.SetActive(!hideWeapon);
			
			GetComponent<LauncherFire>().enabled = hideWeapon;

			if(hideWeapon)
			{
				tocherController.touchZones[1].Hide(true);
				tocherController.touchZones[2].Hide(true);
				tocherController.touchZones[3].Hide(true);
				tocherController.touchZones[4].Hide(true);
				tocherController.touchZones[5].Hide(true);
				GameObject.Find("AmmoText(Clone)").GetComponent<GUIText>().enabled = false;
				GameObject.Find("AmmoText2").GetComponent<GUIText>().enabled = false;

			}
			else
			{
				tocherController.touchZones[1].Show(true);
				tocherController.touchZones[2].Show(true);
				tocherController.touchZones[3].Show(true);
				tocherController.touchZones[4].Show(true);
				tocherController.touchZones[5].Show(true);
				GameObject.Find("AmmoText(Clone)").GetComponent<GUIText>().enabled = true;
				GameObject.Find("AmmoText2").GetComponent<GUIText>().enabled = true;

			}
						
		}
	}
}
