using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Set by Player. Shots reads its hit points, so it is null until a test calls Player, directly
	/// or through Gunner.
	/// </summary>
	FPSPlayer player;

	public EnemyTests()
	{
		Host.Reset();
		Scenes.Load("UCP Level1");
		GameController.gamePaused = false;
		GameController.playerHealth = 100;
	}

	FPSPlayer Player(Vector3 at)
	{
		player = Scenes.Add<FPSPlayer>("!!!FPS Player");
		player.tag = "Player";
		// This collider stands for the player in the OnTriggerEnter and OnCollisionEnter messages
		// the tests send.
		player.gameObject.AddComponent<Collider>();
		player.transform.position = at;
		// Tagged MainCamera. The shell test destroys it to check that a hit does nothing once no
		// camera exists.
		new GameObject("Camera") { tag = "MainCamera" };
		return player;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Set by hand because a stub parent never moves its children, so each part starts where
		// its parent stands.
		child.transform.position = parent.transform.position;
		return child;
	}

	/// <summary>A tank at (5,0,0): the root with its agent and EnemyAI, the hull, the turret and its cannon.</summary>
	static EnemyAI Tank()
	{
		GameObject root = new GameObject("Tank");
		root.transform.position = new Vector3(5, 0, 0);
		EnemyAI ai = root.AddComponent<EnemyAI>();
		ai.enemyAIAgent = root.AddComponent<NavMeshAgent>();
		ai.followDistance = 200;
		ai.maxAttackDistance = 50;
		ai.minAttackDistance = 20;
		GameObject hull = Child(root, "Hull");
		hull.tag = "Enemy Tank";
		hull.AddComponent<DamageManager>();
		hull.AddComponent<MeshRenderer>();
		hull.AddComponent<ParticleEmitter>();
		GameObject turret = Child(root, "Turret");
		turret.AddComponent<EnemyTankTurret>();
		turret.AddComponent<MeshRenderer>();
		GameObject cannon = Child(turret, "Cannon");
		cannon.AddComponent<AudioSource>();
		// Host.Prefab takes the shell out of the scene, so a tag search finds only the shells the
		// cannon instantiates.
		GameObject shell = Host.Prefab(new GameObject("Shell") { tag = "Shell" });
		shell.AddComponent<Rigidbody>();
		cannon.AddComponent<EnemyTankShoot>().projectilPrefab = shell.transform;
		return ai;
	}

	/// <summary>Runs the frames and gives the game time of each shot that hit the player, checking its damage.</summary>
	List<float> Shots(float seconds)
	{
		List<float> times = new List<float>();
		// At 1/64 s a frame, 6 seconds make 384 frames. A frame counts as a shot when the player's
		// hit points drop, and each drop must be 10 to 20.
		for (int frame = 0; frame < seconds * 64; frame++)
		{
			float before = player.hitPoints;
			Host.Frame();
			if (player.hitPoints == before) continue;
			Assert.InRange(before - player.hitPoints, 10, 20);
			times.Add(Time.time);
		}
		return times;
	}

	StaticAI Gunner()
	{
		StaticAI gunner = Scenes.Add<StaticAI>("Gunner");
		gunner.gameObject.AddComponent<SphereCollider>();
		gunner.gameObject.AddComponent<AudioSource>();
		gunner.gameObject.AddComponent<Animation>();
		gunner.objectWithAnims = gunner.gameObject;
		gunner.target = Player(new Vector3(0, 0, 10)).transform;
		gunner.burstShots = 3;
		gunner.randomShots = 1;
		// Faces -z, away from the player at z 10, so the first turn after the trigger can be
		// measured.
		gunner.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		// The gunner's Start runs on this frame, before any test sends it a message.
		Host.Frame();
		return gunner;
	}

	[Fact]
	public void TheGunnerTurnsToThePlayerAndFiresABurstEveryFourSeconds()
	{
		StaticAI gunner = Gunner();
		// The player's collider entering the trigger disables the gunner's sphere collider.
		gunner.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.False(gunner.GetComponent<SphereCollider>().enabled);
		Quaternion before = gunner.transform.rotation;
		Host.Frame();
		// A single frame turns the gunner by only 3.8 to 3.95 degrees, so it turns gradually
		// instead of snapping to the player.
		Assert.InRange(Quaternion.Angle(before, gunner.transform.rotation), 3.8f, 3.95f);

		List<float> shots = Shots(6);
		// Six hits in six seconds make two bursts of three. The first burst starts near 1 s and
		// the second near 5 s. Shots within a burst are at least fireRate apart, and under 0.12 s.
		Assert.Equal(6, shots.Count);
		Assert.InRange(shots[0], 1, 1.05f);
		Assert.InRange(shots[3], 5, 5.05f);
		Assert.InRange(shots[1] - shots[0], gunner.fireRate, 0.12f);
		Assert.InRange(shots[2] - shots[1], gunner.fireRate, 0.12f);
	}

	[Fact]
	public void TheGunnerIgnoresOthersAndHoldsFireWhilePausedOrAfterDeath()
	{
		StaticAI gunner = Gunner();
		// A collider on a plain Soldier object is not the player, so the trigger stays enabled and
		// nothing fires.
		gunner.gameObject.SendMessage("OnTriggerEnter", Scenes.Add<Collider>("Soldier"));
		Assert.True(gunner.GetComponent<SphereCollider>().enabled);
		Assert.Empty(Shots(2));

		gunner.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		GameController.gamePaused = true;
		// Even with the player in the trigger, no shot lands while the game is paused or once
		// playerHealth is 0.
		Assert.Empty(Shots(6));
		GameController.gamePaused = false;
		GameController.playerHealth = 0;
		Assert.Empty(Shots(6));
	}

	[Fact]
	public void TheTankIdlesFollowsAttacksAndBacksAway()
	{
		Player(new Vector3(5, 0, 300));
		NavMeshAgent agent = Tank().enemyAIAgent;
		// The player is 300 away, beyond followDistance 200, so the destination keeps its default
		// z of 0.
		Host.Run(0.1f);
		Assert.Equal(0, agent.destination.z);

		(float z, float speed, float acceleration)[] follow = { (150, 3, 6), (100, 4, 8) };
		// The player is 150 and then 100 away, inside followDistance but beyond maxAttackDistance
		// 50. The agent heads for the player with speed 3 and acceleration 6, then 4 and 8.
		foreach (var (z, speed, acceleration) in follow)
		{
			player.transform.position = new Vector3(5, 0, z);
			Host.Run(0.1f);
			Assert.Equal(z, agent.destination.z);
			Assert.Equal((speed, acceleration), (agent.speed, agent.acceleration));
		}

		// At 40, between minAttackDistance 20 and maxAttackDistance 50, the tank attacks and its
		// agent stops.
		player.transform.position = new Vector3(5, 0, 40);
		Host.Run(0.1f);
		Assert.True(agent.GetComponent<EnemyAI>().enemyAttacking);
		Assert.True(agent.isStopped);

		player.transform.position = new Vector3(5, 0, 100);
		Host.Run(0.1f);
		Assert.Equal((100, false), (agent.destination.z, agent.isStopped));

		// At 10, under minAttackDistance, the destination becomes (5,0,0), the tank's own spot,
		// since the stub agent never moves it, and the agent is no longer stopped.
		player.transform.position = new Vector3(5, 0, 10);
		Host.Run(0.1f);
		Assert.Equal(0, Vector3.Distance(new Vector3(5, 0, 0), agent.destination));
		Assert.False(agent.isStopped);
	}

	[Fact]
	public void TheTankStopsWhilePausedChasesAgainOnResumeAndStopsAfterThePlayersDeath()
	{
		Player(new Vector3(5, 0, 150));
		NavMeshAgent agent = Tank().enemyAIAgent;
		GameController.gamePaused = true;
		Host.Run(0.1f);
		Assert.True(agent.isStopped);
		Assert.Equal(0, agent.destination.z);

		GameController.gamePaused = false;
		Host.Run(0.1f);
		Assert.Equal((150, false), (agent.destination.z, agent.isStopped));

		// With playerHealth 0 the agent stops and keeps z 150 as its destination, though the
		// player moved to 160.
		GameController.playerHealth = 0;
		player.transform.position = new Vector3(5, 0, 160);
		Host.Run(0.1f);
		Assert.True(agent.isStopped);
		Assert.Equal(150, agent.destination.z);
	}

	[Fact]
	public void TheTurretEasesTowardThePlayerOnlyWhileAttacking()
	{
		Player(new Vector3(5, 0, 300));
		Transform turret = Tank().GetComponentInChildren<EnemyTankTurret>().transform;
		Quaternion initial = Quaternion.LookRotation(new Vector3(1, 0, 0));
		turret.rotation = initial;
		Host.Frame();
		// When the turret is not attacking, it puts back the rotation it had at its first frame.
		// Assert.Equal compares the quaternion fields exactly.
		turret.rotation = Quaternion.identity;
		Host.Frame();
		Assert.Equal(initial, turret.rotation);

		// (45,0,0) is also 40 from the tank, so the tank attacks. The player is then moved
		// straight ahead along +z, and one frame must shrink the angle by at least 1% without
		// closing it.
		player.transform.position = new Vector3(45, 0, 0);
		Host.Run(0.1f);
		player.transform.position = new Vector3(5, 0, 40);
		Quaternion toPlayer = Quaternion.LookRotation(new Vector3(0, 0, 1));
		float angle = Quaternion.Angle(turret.rotation, toPlayer);
		Host.Frame();
		Assert.InRange(Quaternion.Angle(turret.rotation, toPlayer), 0.1f, angle * 0.99f);
	}

	[Fact]
	public void TheCannonFiresEveryFiveSecondsWhileAttackingAndNotWhilePaused()
	{
		Player(new Vector3(5, 0, 300));
		EnemyAI tank = Tank();
		Transform cannon = tank.GetComponentInChildren<EnemyTankShoot>().transform;
		cannon.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		// The cannon faces +x. With the player 300 away, a second passes without a shell.
		Host.Run(1);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Shell"));

		player.transform.position = new Vector3(5, 0, 40);
		// Nine seconds of attack give two shells, consistent with a shot every five seconds. The
		// first shell sits at the cannon with velocity 3000 along +x, because the stub Rigidbody
		// adds the force straight to velocity.
		Host.Run(9);
		GameObject[] shells = GameObject.FindGameObjectsWithTag("Shell");
		Assert.Equal(2, shells.Length);
		Assert.Equal(0, Vector3.Distance(cannon.position, shells[0].transform.position));
		Assert.True(Vector3.Distance(new Vector3(3000, 0, 0), shells[0].GetComponent<Rigidbody>().velocity) < 0.1f);

		GameController.gamePaused = true;
		// Six paused seconds add no shell.
		Host.Run(6);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Shell").Length);
	}

	[Fact]
	public void AShellExplodesOnImpactAndHurtsOnlyThePlayerWhileACameraExists()
	{
		Player(Vector3.zero);
		// Made a prefab so the tag search finds only the explosions the shells spawn.
		GameObject explosion = Host.Prefab(new GameObject("Explosion") { tag = "Explosion" });
		GameObject Shell()
		{
			GameObject shell = new GameObject("Shell");
			shell.AddComponent<Rigidbody>();
			shell.AddComponent<DALSAREXRocketCollision>().createThis = explosion;
			return shell;
		}

		GameObject wallShell = Shell();
		// A wall hit spawns one explosion and removes the shell's Rigidbody but keeps the shell.
		// The explosion is gone after 3.1 s.
		wallShell.SendMessage("OnCollisionEnter", new Collision { collider = Scenes.Add<Collider>("Wall") });
		Assert.Single(GameObject.FindGameObjectsWithTag("Explosion"));
		Assert.Null(wallShell.GetComponent<Rigidbody>());
		Assert.True(wallShell);
		Host.Run(3.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Explosion"));

		GameObject hit = Shell();
		hit.SendMessage("OnCollisionEnter", new Collision { collider = player.GetComponent<Collider>() });
		// A hit on the player takes hit points from 100 to 30 and destroys the shell.
		Assert.Equal(30, player.hitPoints);
		Assert.False(hit);

		// With no MainCamera, a hit changes neither the player's hit points nor the shell.
		Object.Destroy(GameObject.FindGameObjectWithTag("MainCamera"));
		GameObject noCamera = Shell();
		noCamera.SendMessage("OnCollisionEnter", new Collision { collider = player.GetComponent<Collider>() });
		Assert.Equal(30, player.hitPoints);
		Assert.True(noCamera);
	}

	[Fact]
	public void ADestroyedTankStopsTurnsBlackAndClearsItsObjective()
	{
		// Mission.Build sets up the Tank objective, and Shown tells whether it has been marked.
		Mission mission = Mission.Build("UCP Level1", "Tank");
		EnemyAI tank = Tank();
		DamageManager hull = tank.GetComponentInChildren<DamageManager>();
		Host.Frame();
		// 60 damage leaves hp at 40 and the objective unmarked. Another 50 takes hp to -10, which
		// kills the tank.
		hull.DamageTank(60);
		Host.Frame();
		Assert.Equal(40, hull.hp);
		Assert.False(mission.Shown("Tank"));

		hull.DamageTank(50);
		Host.Frame();
		Assert.True(mission.Shown("Tank"));
		// Death untags the hull, disables the AI, agent and cannon, blackens every MeshRenderer's
		// material and emits one particle.
		Assert.Equal("Untagged", hull.tag);
		Assert.False(tank.enabled || tank.enemyAIAgent.enabled || tank.GetComponentInChildren<EnemyTankShoot>().enabled);
		foreach (MeshRenderer mesh in tank.GetComponentsInChildren<MeshRenderer>()) Assert.Equal(Color.black, mesh.material.color);
		Assert.Equal(1, hull.GetComponent<ParticleEmitter>().particleCount);

		// Once the tank is dead, more damage changes nothing: hp stays -10 and no second particle
		// is emitted.
		hull.DamageTank(10);
		Assert.Equal(-10, hull.hp);
		Assert.Equal(1, hull.GetComponent<ParticleEmitter>().particleCount);
	}
}
