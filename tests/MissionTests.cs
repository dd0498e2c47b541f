/*
 * Plays whole missions built by Mission.Build, then advances time with Host.Frame and Host.Run so
 * start-up and per-frame code run. The tests check that PlayerPrefs settings are applied at start
 * and that each kind of objective counts its objects. They also cover the Humvee bomb sequence,
 * the win path with slow motion, death, and pausing. Objective GameObjects begin inactive, and an
 * objective being shown means its kind has been cleared. Ad counters are read just before the
 * action and compared as differences.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void MissionStartAppliesSavedSettingsAndTheHudFollowsHitPoints()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		Mission.Soldier();
		// The prefs are set after Build but before the first frame, so they are read when the
		// mission starts.
		PlayerPrefs.SetString("SliderSfx", "0.5");
		PlayerPrefs.SetString("SliderSensitivity", "0.3");
		Host.Frame();
		Assert.Equal(0.5f, AudioListener.volume);
		// Touch zone 6 is the zone that receives the sensitivity setting as its axisValScale.
		Assert.Equal(0.3f, mission.touch.touchZones[6].axisValScale);
		// Before any rocket is fired, the launcher text reads 2 of 4.
		Assert.Equal("2/4", mission.rocketsText.text);
		Assert.True(mission.PlayingScreen(true));
		mission.fps.hitPoints = 60;
		Host.Frame();
		// The energy bar follows hitPoints on the next frame, so 60 hit points give valueCurrent
		// 60.
		Assert.Equal(60, mission.healthBar.GetComponent<EnergyBar>().valueCurrent);
	}

	[Fact]
	public void UnsetSettingsUseDefaultsAndSaveTheSensitivity()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		// The volume is set to 0.3 before the first frame, which shows that start-up replaces it
		// with the default 1 when SliderSfx is unset.
		AudioListener.volume = 0.3f;
		Host.Frame();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0.1f, mission.touch.touchZones[6].axisValScale);
		// With SliderSensitivity unset, the default 0.1 is both applied and written back as the
		// string "0.1".
		Assert.Equal("0.1", PlayerPrefs.GetString("SliderSensitivity"));

		// The saved default reads back the same on a device whose culture writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// The try block ensures the culture is restored even if an assertion fails.
		try
		{
			mission = Mission.Build("UCP Level1", "Enemy");
			PlayerPrefs.SetString("SliderSensitivity", "0.1");
			Host.Frame();
			Assert.Equal(0.1f, mission.touch.touchZones[6].axisValScale);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void EachKindClearsOnceItsLastObjectIsGone()
	{
		// Each name passed here becomes a hidden objective, and the objects below stand for the
		// matching kinds: the soldiers tagged Flesh, the Sniper and MachineGun tags, the
		// Pickup_Sniper object, the bomb prefab name, and the Enemy Tank tag.
		Mission mission = Mission.Build("UCP Level1", "Enemy", "Sniper", "Pickup", "MachineGun", "TimerBomb", "Tank");
		GameObject[] soldiers = { Mission.Soldier(), Mission.Soldier() };
		GameObject sniper = new GameObject("Sniper") { tag = "Sniper" }, gunner = new GameObject("Gunner") { tag = "MachineGun" };
		GameObject rifle = new GameObject("Pickup_Sniper"), bomb = new GameObject("Old-timer bomb prefab");
		GameObject tank = new GameObject("Hull") { tag = "Enemy Tank" };
		Host.Frame();

		Object.Destroy(soldiers[0]);
		Host.Frame();
		// One soldier remains, so the Enemy objective stays hidden until the last one is gone.
		Assert.False(mission.Shown("Enemy"));
		Object.Destroy(soldiers[1]);
		Host.Frame();
		Assert.True(mission.Shown("Enemy"));

		// explosivePick is static and starts false. Removing the bomb object counts as picking it
		// up.
		Assert.False(GameController.explosivePick);
		Object.Destroy(bomb);
		Host.Frame();
		Assert.True(mission.Shown("TimerBomb"));
		Assert.True(GameController.explosivePick);

		foreach (GameObject gone in new[] { sniper, gunner, rifle }) Object.Destroy(gone);
		// Removing the tag clears the Tank kind, so tanks are counted by their tag and not by
		// their existence.
		tank.tag = "Untagged";
		Host.Frame();
		foreach (string kind in new[] { "Sniper", "Pickup", "MachineGun", "Tank" }) Assert.True(mission.Shown(kind));
		// Once every kind is cleared, the level-clear screen is shown within six seconds.
		Host.Run(6);
		Assert.True(mission.levelClearUI.activeSelf);
	}

	[Fact]
	public void AKindAbsentAtStartIsNeverCounted()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy", "Sniper");
		GameObject soldier = Mission.Soldier();
		Host.Frame();
		// This sniper appears after the first frame, so the Sniper kind was absent at start and is
		// never counted.
		GameObject lateSniper = new GameObject("Sniper") { tag = "Sniper" };
		Host.Frame();
		Object.Destroy(lateSniper);
		Object.Destroy(soldier);
		Host.Run(6);
		Assert.True(mission.Shown("Enemy"));
		Assert.False(mission.Shown("Sniper"));
		// With the Sniper objective still hidden, the win never begins: the level-clear screen
		// stays hidden and timeScale stays 1.
		Assert.False(mission.levelClearUI.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PlantingTheBombAfterThePickupBlowsUpTheHumvee()
	{
		Mission mission = Mission.Build("UCP Level1", "TimerBomb", "Humvee", "Enemy");
		Mission.Soldier();
		GameObject bomb = new GameObject("Old-timer bomb prefab");
		Collider playerCollider = mission.player.AddComponent<Collider>();
		VehicleDetection humvee = Scenes.Add<VehicleDetection>("Humvee");
		BoxCollider trigger = humvee.gameObject.AddComponent<BoxCollider>();
		humvee.gameObject.AddComponent<MeshRenderer>();
		GameObject position = new GameObject("ExplosivePosition");
		position.transform.parent = humvee.transform;
		position.transform.position = new Vector3(1, 2, 3);
		humvee.explosive = new GameObject("Explosive");
		humvee.explosive.SetActive(false);
		humvee.explosion = Host.Prefab(new GameObject("Explosion"));
		Host.Frame();

		// Before the bomb is picked up, entering the trigger does nothing.
		humvee.gameObject.SendMessage("OnTriggerEnter", playerCollider);
		Assert.False(humvee.explosive.activeSelf);
		Assert.True(trigger.enabled);

		Object.Destroy(bomb);
		Host.Frame();
		humvee.gameObject.SendMessage("OnTriggerEnter", playerCollider);
		Host.Frame();
		// Entering after the pickup arms the explosive, shows the Humvee objective and disables
		// the trigger, so later entries have no effect.
		Assert.True(humvee.explosive.activeSelf);
		Assert.True(mission.Shown("Humvee"));
		Assert.False(trigger.enabled);

		// The blast comes five seconds after arming: at 4.9 s the Humvee is still white, and at
		// 5.0 s it is black.
		Host.Run(4.9f);
		Assert.Equal(Color.white, humvee.GetComponent<Renderer>().material.color);
		Host.Run(0.1f);
		Assert.Equal(Color.black, humvee.GetComponent<Renderer>().material.color);
		GameObject explosion = GameObject.Find("Explosion(Clone)");
		// The explosion spawns at ExplosivePosition's world position (1, 2, 3).
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 2, 3), explosion.transform.position));
		Assert.False(humvee.explosive.activeSelf);
		Host.Run(6);
		// The explosion clone is destroyed within the next six seconds.
		Assert.False(explosion);
	}

	[Fact]
	public void WinningSlowsTimeForOneGameSecondThenShowsTheLevelClear()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		GameObject soldier = Mission.Soldier();
		Host.Frame();
		int asked = Scenes.Ads.interstitialsAsked;
		Object.Destroy(soldier);
		Host.Run(0.05f);
		// Within 0.05 s of the last enemy dying, time slows to 0.2.
		Assert.Equal(0.2f, Time.timeScale);
		Host.Run(4.8f);
		// One game second at 0.2 scale spans five seconds of Host.Run. So 4.85 s is still too
		// early, and 5.15 s is past the slow motion.
		Assert.False(mission.levelClearUI.activeSelf);
		Host.Run(0.3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(mission.levelClearUI.activeSelf);
		Assert.True(mission.PlayingScreen(false));
		Host.Run(2);
		// One interstitial is requested within two seconds after the level-clear screen appears.
		Assert.Equal(asked + 1, Scenes.Ads.interstitialsAsked);
	}

	[Fact]
	public void WinningTheLastMissionReturnsToTheMenuWithoutSlowMotion()
	{
		Mission.Build("UCP Level10", "Enemy");
		GameObject soldier = Mission.Soldier();
		Host.Frame();
		Object.Destroy(soldier);
		// On UCP Level10, timeScale stays 1 and Main Menu loads between 6.9 s and 7.1 s.
		Host.Run(6.9f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("UCP Level10", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DeathShowsGameOverAndOneVideoAdAndNoWinAdAfterIt()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		GameObject soldier = Mission.Soldier();
		Host.Frame();
		int videos = Scenes.Ads.videoAdsAsked, interstitials = Scenes.Ads.interstitialsAsked;
		mission.fps.hitPoints = 0;
		Host.Frame();
		Assert.True(mission.gameOverUI.activeSelf);
		Assert.False(mission.player.activeSelf);
		Assert.False(mission.ammoText.gameObject.activeSelf);
		Assert.True(mission.PlayingScreen(false));
		// playerHealth is static and mirrors the player's hit points at death.
		Assert.Equal(0, GameController.playerHealth);
		Object.Destroy(soldier);
		Host.Run(7);
		Assert.Equal(videos + 1, Scenes.Ads.videoAdsAsked);
		// After the soldier dies post-death, seven seconds pass with no interstitial, so the win
		// path does not run once the player is dead.
		Assert.Equal(interstitials, Scenes.Ads.interstitialsAsked);
	}

	[Fact]
	public void ThePauseButtonPausesWithAnAdAndResumeUndoesIt()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		GameObject soldier = Mission.Soldier();
		ApplicationManager manager = Scenes.Add<ApplicationManager>("ApplicationManager");
		manager.ResumeGameUI = mission.resumeUI;
		// At this screen size, a click at (1040, 40) hits the pause button and a click at (1000,
		// 40) misses it.
		Screen.width = 1104;
		Screen.height = 621;
		Host.Frame();
		int asked = Scenes.Ads.interstitialsAsked;
		Host.click = new Vector3(1000, 40, 0);
		Host.Frame();
		Assert.False(GameController.gamePaused);

		Host.click = new Vector3(1040, 40, 0);
		Host.Frame();
		Assert.True(GameController.gamePaused);
		// Pausing mutes audio, shows the resume UI, hides the playing screen and disables the
		// soldier's AI, attack and agent.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(mission.resumeUI.activeSelf);
		Assert.True(mission.PlayingScreen(false));
		Assert.False(soldier.GetComponent<AdvanceAI>().enabled || soldier.GetComponent<NPCAttack>().enabled
			|| soldier.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
		Assert.Equal(asked + 1, Scenes.Ads.interstitialsAsked);

		// Resuming reads SliderSfx again, so the saved 0.7 becomes the volume instead of the level
		// before the pause.
		PlayerPrefs.SetString("SliderSfx", "0.7");
		manager.ResumeGame();
		Assert.False(GameController.gamePaused);
		Assert.Equal(0.7f, AudioListener.volume);
		Assert.False(mission.resumeUI.activeSelf);
		Assert.True(mission.PlayingScreen(true));
		Assert.True(soldier.GetComponent<AdvanceAI>().enabled);
	}

	[Fact]
	public void ThePKeyPausesWithoutAnAd()
	{
		Mission mission = Mission.Build("UCP Level1", "Enemy");
		Mission.Soldier();
		Host.Frame();
		int asked = Scenes.Ads.interstitialsAsked;
		Host.key = KeyCode.P;
		Host.Frame();
		Assert.True(GameController.gamePaused);
		Assert.True(mission.resumeUI.activeSelf);
		// Pausing with the P key shows the resume UI but requests no ad, unlike the button.
		Assert.Equal(asked, Scenes.Ads.interstitialsAsked);
	}
}
