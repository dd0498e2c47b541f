/*
 * Fires rockets on the CFInput "Fire" button while any remain, with at least two seconds between
 * shots. Each shot spawns a rocket that ignores the launcher collider, hides the loaded rocket
 * model for two seconds, and writes the decremented count into RLText as count/total. When the
 * count reaches zero, a one-time coroutine waits two seconds. It then deactivates RPG and RLText,
 * restores the other weapon and touch zones 1 to 5, hides zone 7, re-enables the ammo labels, and
 * disables this script and ChangeWeapon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LauncherFire : MonoBehaviour
{
	public Rigidbody rocket;
	public Transform rocketPosition;
	public Transform launcherCollider;
	public float throwPower = 10;
	public GameObject otherWeapon;
	public GameObject rocketObject;

	float rocketFireTime = 2;
	float waitLaunchTime = 0;
	public int numberOfLauncher = 2;
	public int totalRocket = 4;
	public TouchController tocherController;
	bool hideLauncher;



	void Update()
	{
	
		if(numberOfLauncher > 0)
		{
			if(Time.time > waitLaunchTime && CFInput.GetButtonDown("Fire"))
			{
				waitLaunchTime = Time.time + rocketFireTime;
				rocketObject.SetActive(false);
				Rigidbody rocketIns = Instantiate(rocket,rocketPosition.position,rocketPosition.rotation);
				Physics.IgnoreCollision(rocketIns.transform.GetComponent<Collider>(),launcherCollider.GetComponent<Collider>());
				// The launch direction comes from this object's forward axis, not from
				// rocketPosition.
				rocketIns.velocity = transform.TransformDirection(Vector3.forward*throwPower);
				
				
				
				StartCoroutine(ActiveRocket());
				numberOfLauncher--;
				GameObject.Find("RLText").GetComponent<Text>().text = numberOfLauncher + "/" +  totalRocket;
			}
		}
		else
		{
			if(!hideLauncher)
			{
				StartCoroutine(HideRocketLauncher());
				// The flag stops the hide coroutine from being started again on later frames
				// during its two-second wait.
				hideLauncher = true;
			}
			
		}

		
	}
	
	
	
	IEnumerator ActiveRocket()
	{
		yield return new WaitForSeconds(rocketFireTime);
		rocketObject.SetActive(true);
		yield return 0;
	}
	
	IEnumerator HideRocketLauncher()
	{
		yield return new WaitForSeconds(2);
		GameObject.Find("RPG").SetActive(false);
		GameObject.Find("RLText").SetActive(false);
		otherWeapon.SetActive(true);
		GetComponent<LauncherFire>().enabled = false;
		GetComponent<ChangeWeapon>().enabled = false;
		
		tocherController.touchZones[1].Show(true);
		tocherController.touchZones[2].Show(true);
		tocherController.touchZones[3].Show(true);
		tocherController.touchZones[4].Show(true);
		tocherController.touchZones[5].Show(true);
	

		tocherController.touchZones[7].Hide(true);
		
		GameObject.Find("AmmoText(Clone)").GetComponent<GUIText>().enabled = true;
		GameObject.Find("AmmoText2").GetComponent<GUIText>().enabled = true;
		yield return 0;
	}
	
}
