/*
 * Aims the turret at the Player-tagged object while the parent EnemyAI is attacking, easing toward
 * it with a Slerp factor of twice the frame time. Otherwise it snaps back to the local rotation
 * recorded at start.
 */
using UnityEngine;

public class EnemyTankTurret : MonoBehaviour
{
	private EnemyAI enemyAI;
	
	Transform target;
	public float rotationVel = 20f;
	Quaternion initialRotation;
	
	void Start ()
	{
		enemyAI = GetComponentInParent<EnemyAI> ();
		
		target = GameObject.FindGameObjectWithTag ("Player").transform;
		
		initialRotation = transform.localRotation;
	}

	void Update ()
	{
		if (enemyAI.enemyAttacking == true) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.position - transform.position), Time.deltaTime * 2);
				
		} else {
			transform.localRotation = initialRotation;
		}

	}
}
