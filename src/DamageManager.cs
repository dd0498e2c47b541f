/*
 * Tracks an enemy tank's hit points and disables the tank when they run out. DamageTank subtracts
 * the damage and calls Dead when hp first reaches zero or below. Dead untags this object, turns
 * off the parent's NavMeshAgent and EnemyAI and the child EnemyTankShoot, blackens every child
 * mesh and fires its particle emitters.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour 
{
	public AudioClip[] hitsound;
	public GameObject body;
	public GameObject deadbody;
	public EnemyTankCannonMovement enemyTankMov;
	public EnemyTankTurret enemyTankTurrent;
	
	public int DamageMult = 1;
	public float hp = 100;

	public void DamageTank(float damage)
	{	
		// Hits after death are ignored, so Dead runs at most once; for example, hp 100 takes 60
		// and then 50, dying at -10.
		if(hp <= 0)
		{
			return;
		}
		
		hp -= damage;	
		
		if(hp <= 0)
		{
			Dead();
		}
	}

	void Dead()
	{
		gameObject.tag = "Untagged";

		transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		transform.parent.GetComponent<EnemyAI>().enabled = false;
		transform.parent.GetComponentInChildren<EnemyTankShoot>().enabled = false;
		
		foreach(MeshRenderer renderer in transform.parent.GetComponentsInChildren<MeshRenderer>()) 
		{
			renderer.material.color = Color.black;
		} 

		foreach(ParticleEmitter em in transform.parent.GetComponentsInChildren<ParticleEmitter>()) 
		{
			em.Emit();
		} 
	}
	
	void CopyTransformsRecurse(Transform src, GameObject dst) 
	{
	    dst.transform.position = src.position;
	    dst.transform.rotation = src.rotation;
	    // For every child Transform..
	    foreach(Transform child in dst.transform) {
	        // Match the names and copy the transform
	        Transform curSrc = src.Find(child.gameObject.name);
	        if (curSrc) CopyTransformsRecurse(curSrc, child.gameObject);
	    }
	}    
}
