/*
 * Fires a projectile from this transform while the parent EnemyAI reports attacking, at most once
 * every five seconds. Each shot plays the attached AudioSource and pushes the projectile forward
 * with powerOfShoot force; nothing fires while the game is paused or player health is zero.
 */
using UnityEngine;

public class EnemyTankShoot : MonoBehaviour
{

	public Transform projectilPrefab;

	private float shootDelay = 0;
	private float lastShootTime = 0;
	private EnemyAI enemyAI;
	public float powerOfShoot = 3000;

	void Start ()
	{
		shootDelay = 5.0f;
		enemyAI = GetComponentInParent<EnemyAI> ();

	}

	void Update ()
	{
		if(GameController.gamePaused || GameController.playerHealth <= 0)
		{
			return;
		}
		
		if (Time.time > lastShootTime && enemyAI.enemyAttacking == true) 
		{
			lastShootTime = Time.time + shootDelay;
			GetComponent<AudioSource> ().Play ();
			var projectile = Instantiate (projectilPrefab, transform.position, transform.rotation);
			projectile.GetComponent<Rigidbody> ().AddForce (transform.forward * powerOfShoot);
		} 
	}
}
