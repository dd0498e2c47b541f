/*
 * State machine that moves an enemy tank with a NavMeshAgent, relative to the Player-tagged
 * object. Each frame measures the distance to the player and halts the agent while GameController
 * reports a pause or zero player health. Otherwise it acts on the current status: Idle waits until
 * the player is within followDistance, Follow chases until within maxAttackDistance, Attack stops
 * and sets enemyAttacking, and Return drives back to the start position when the player is too
 * close.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour 
{
	public enum EnemyAIStatus
	{
		Idle, Attack, Follow, Patrol, Return, Damage
	}
	
	Transform[] patrollingPoints;
	Transform player;
	
	EnemyAIStatus enemyAIStatus;
	public NavMeshAgent enemyAIAgent;
	
	Vector3 initialPosition;

	
	float rotationSpeed = 20f;
	float patrolDistance;
	
	public float minAttackDistance;
	public float maxAttackDistance;
	public float followDistance;
	int patrolIndex;
	
	/// <summary>
	/// Read by EnemyTankShoot and EnemyTankTurret on the same tank; this class only ever sets it to
	/// true.
	/// </summary>
	public bool enemyAttacking;
	
	float distance;
	
	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
		enemyAIStatus = EnemyAIStatus.Idle;

		initialPosition = transform.position;
		
	}
	
	void Update()
	{
		distance = Vector3.Distance(transform.position, player.position);
		
		// The distance is refreshed before this check, but the status stays unchanged while
		// paused.
		if(GameController.gamePaused || GameController.playerHealth <= 0)
		{
			enemyAIAgent.Stop();
			return;
		}
		
		switch(enemyAIStatus)
		{
			case EnemyAIStatus.Patrol:
				
				if(distance > patrolDistance)
					EnemyPatrolling();
				else
					enemyAIStatus = EnemyAIStatus.Follow;
				break;
				
			case EnemyAIStatus.Idle:
				if(distance < followDistance)
					enemyAIStatus = EnemyAIStatus.Follow;
				break;
				
			case EnemyAIStatus.Follow:
				
				if(distance > maxAttackDistance)
					EnemyFollow();
				else
					enemyAIStatus = EnemyAIStatus.Attack;

				
				break;
				
			case EnemyAIStatus.Attack:
				// A distance exactly equal to minAttackDistance or maxAttackDistance matches no
				// branch, so the status is kept for that frame.
				if(distance > minAttackDistance && distance < maxAttackDistance)
					EnemyAttack();
				else if(distance < minAttackDistance)
					enemyAIStatus = EnemyAIStatus.Return;
				else if(distance > maxAttackDistance)
					enemyAIStatus = EnemyAIStatus.Follow;
				break;
				
			case EnemyAIStatus.Return:
				
				if(distance <= minAttackDistance)
					EnemyReturn();
				else
					enemyAIStatus = EnemyAIStatus.Follow;

				break;
				
			case EnemyAIStatus.Damage:
				EnemyDamage();
				break;
				
			default:
				break;
		}
	}
	
	void EnemyPatrolling()
	{
		float patrolingDistance = Vector3.Distance(transform.position, patrollingPoints[patrolIndex].position);

		RotateTowards(patrollingPoints[patrolIndex]);
		
		if(patrolingDistance > 3.0f)
			enemyAIAgent.destination = patrollingPoints[patrolIndex].position;
		else
		{
			// Cycles through the points in order and wraps to 0 after the last one; a point counts
			// as reached within 3 units.
			if(patrolIndex < patrollingPoints.GetLength(0) - 1)
				patrolIndex++;
			else
				patrolIndex = 0;
		}
	}
	
	void RotateTowards (Transform target)
	{
		Vector3 direction = (transform.position - target.position).normalized;
		Quaternion lookRotation = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
	}
	
	void EnemyFollow()
	{
		enemyAIAgent.isStopped = false;
		// Beyond 130 units the chase is slower (speed 3, acceleration 6) than closer in (speed 4,
		// acceleration 8).
		if (distance > 130) {
						enemyAIAgent.destination = player.position;
							enemyAIAgent.speed = 3f;
							enemyAIAgent.acceleration = 6f;
				} else {
						enemyAIAgent.destination = player.position;
							enemyAIAgent.speed = 4f;
							enemyAIAgent.acceleration = 8f;
				}


	}
	
	void EnemyAttack()
	{
		enemyAttacking = true;
		enemyAIAgent.Stop();


	}
	
	void EnemyReturn()
	{
		enemyAIAgent.destination = initialPosition;
		enemyAIAgent.isStopped = false;
		enemyAttacking = true;
		enemyAIAgent.speed = 4f;
		enemyAIAgent.acceleration = 8f;
	} 
	
	void EnemyDamage()
	{
		
	}
}
