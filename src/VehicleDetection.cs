/*
 * Lets the player plant a charge on the vehicle: when an object tagged Player enters the trigger
 * while GameController.explosivePick is set, it shows the explosive and records the child named
 * ExplosivePosition. Five seconds later HumveeExplode turns the vehicle black, spawns the
 * explosion there for six seconds and hides the explosive.
 */
using UnityEngine;

public class VehicleDetection : MonoBehaviour 
{
	public GameObject explosive;
	public GameObject explosion;
	private Transform explosivePlacingPos;
	private GameController gameController;
	
	void Start()
	{
		gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
	}
	
	void OnTriggerEnter(Collider col)
	{
		print (col.gameObject.tag);

		if(GameController.explosivePick)
		{
			print (col.gameObject.tag);
			if(col.gameObject.tag == "Player")
			{
				foreach(Transform x in GetComponentsInChildren<Transform>())
				{
					if(x.gameObject.name == "ExplosivePosition")
					{
						explosivePlacingPos = x;
						gameController.isExplosivePlace = true;
						
						explosive.SetActive(true);
						Invoke("HumveeExplode", 5);
					}
				}				
				
				// Disabled after the first qualifying entry, so the charge is planted only once.
				gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
	
	void HumveeExplode()
	{
		gameObject.GetComponent<Renderer>().material.color = Color.black;
		
		GameObject temp = Instantiate(explosion, explosivePlacingPos.position, Quaternion.identity);
		
		Destroy(temp, 6);
		
		explosive.SetActive(false);
	}
}
