/*
 * On any collision, spawns a detached explosion that is destroyed after three seconds, and removes
 * this rocket's Rigidbody. A hit on a Player-tagged collider, while a MainCamera-tagged object
 * exists, also applies 70 damage through FPSPlayer if it is present, and destroys the rocket.
 */
using UnityEngine;

public class DALSAREXRocketCollision : MonoBehaviour 
{
	public GameObject createThis;
	GameObject playerTank;

	float playerDamageAmount = 70;
	
	void OnCollisionEnter(Collision collision) 
	{
		GameObject explosion = Instantiate(createThis, transform.position, transform.rotation);
		explosion.transform.parent = null;
		Destroy(gameObject.GetComponent<Rigidbody>());
		
		Destroy(explosion, 3);
		
		if(collision.collider.tag == "Player" && GameObject.FindGameObjectWithTag("MainCamera") != null)
		{
			if(collision.gameObject.GetComponent<FPSPlayer>())
			{
				collision.gameObject.GetComponent<FPSPlayer>().ApplyDamage(playerDamageAmount);
			}
			
			Destroy(gameObject);
			playerTank = collision.gameObject;
		}	
	}
}
