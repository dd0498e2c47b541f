using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A mission scene as the scripts look it up: the player, "Main Camera" with GameController,
/// LauncherFire (disabled) and ChangeWeapon, the HUD texts, the touch zones and the UI objects. Not started.</summary>
class Mission
{
	public readonly GameObject player = new GameObject("!!!FPS Player") { tag = "Player" };
	public readonly GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
	public readonly GameObject gun = new GameObject("Gun"), rpg = new GameObject("RPG"), rocketModel = new GameObject("RocketModel");
	public readonly GameObject healthBar = new GameObject("HealthBar"), control = new GameObject("Controls"), missionUI = new GameObject("MissionUI");
	public readonly GameObject gameOverUI = new GameObject("GameOver"), levelClearUI = new GameObject("LevelClear"), resumeUI = new GameObject("Resume");
	public readonly GUIText ammoText = Scenes.Add<GUIText>("AmmoText(Clone)"), ammoText2 = Scenes.Add<GUIText>("AmmoText2");
	public readonly Text rocketsText = Scenes.Add<Text>("RLText");
	public readonly TouchController touch = Scenes.Add<TouchController>("TouchController");
	public readonly FPSPlayer fps;
	public readonly GameController game;
	public readonly LauncherFire launcher;
	public readonly ChangeWeapon weapons;

	/// <summary>A fresh start of the game in the named scene, with an objectiveList entry for each name.</summary>
	public static Mission Build(string scene, params string[] objectives)
	{
		Host.Reset();
		Scenes.Load(scene);
		return new Mission(objectives);
	}

	Mission(string[] objectives)
	{
		fps = player.AddComponent<FPSPlayer>();
		player.AddComponent<InputControl>();
		touch.touchZones = Enumerable.Range(0, 8).Select(_ => new TouchZone()).ToArray();
		healthBar.AddComponent<EnergyBar>();
		camera.AddComponent<SmoothMouseLook>();
		foreach (GameObject ui in new[] { rpg, gameOverUI, levelClearUI, resumeUI }) ui.SetActive(false);
		rocketModel.transform.parent = rpg.transform;

		launcher = camera.AddComponent<LauncherFire>();
		launcher.enabled = false;
		launcher.rocket = Host.Prefab(new GameObject("Rocket")).AddComponent<Rigidbody>();
		launcher.rocket.gameObject.AddComponent<Collider>();
		launcher.rocketPosition = new GameObject("RocketPosition").transform;
		launcher.launcherCollider = rpg.AddComponent<BoxCollider>().transform;
		launcher.otherWeapon = gun;
		launcher.rocketObject = rocketModel;
		launcher.tocherController = touch;

		weapons = camera.AddComponent<ChangeWeapon>();
		weapons.rpgObject = rpg;
		weapons.otherWeapon = gun;
		weapons.tocherController = touch;

		game = camera.AddComponent<GameController>();
		game.player = player;
		game.playerGun = gun;
		game.control = control;
		game.healthBar = healthBar;
		game.gameOverUI = gameOverUI;
		game.levelClearUI = levelClearUI;
		game.resumeUI = resumeUI;
		game.cameraScript = camera;
		game.missionUI = missionUI;
		game.guiSkin = new GUISkin();
		game.touchController = touch;
		game.objectiveList = objectives.Select(name => new GameObject(name)).ToList();
		game.objectiveList.ForEach(o => o.SetActive(false));
	}

	public bool Shown(string objective) => game.objectiveList.Single(o => o.name == objective).activeSelf;

	/// <summary>Whether every part of the playing screen is shown (true) or every part hidden (false).</summary>
	public bool PlayingScreen(bool shown) => new[] { gun.activeSelf, healthBar.activeSelf, control.activeSelf, missionUI.activeSelf,
		player.GetComponent<InputControl>().enabled, fps.enabled, camera.GetComponent<SmoothMouseLook>().enabled,
		ammoText.enabled, ammoText2.enabled }.All(part => part == shown);

	/// <summary>A soldier as the scene holds one: tagged Flesh, with its AI, attack and agent.</summary>
	public static GameObject Soldier()
	{
		GameObject soldier = new GameObject("Soldier") { tag = "Flesh" };
		soldier.AddComponent<AdvanceAI>();
		soldier.AddComponent<NPCAttack>();
		soldier.AddComponent<UnityEngine.AI.NavMeshAgent>();
		return soldier;
	}
}
