/*
 * Tests the rocket launcher and the weapon switch in a fresh UCP Level1 mission for each test. The
 * mission has one soldier and its camera turned to face +x. Press sets Host.key and Host.button
 * for a single frame. The tests cover the N toggle, rocket firing with its two-second cooldown and
 * counter, and the launcher being put away two seconds after the last rocket.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	/// <summary>
	/// The field initializer runs for each test instance, and Build resets Host, so no state
	/// carries over between tests.
	/// </summary>
	readonly Mission mission = Mission.Build("UCP Level1", "Enemy");

	public WeaponTests()
	{
		Mission.Soldier();
		// The camera faces +x, so a fired rocket's velocity points along (1, 0, 0).
		mission.camera.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		Host.Frame();
	}

	bool ZonesShown(params int[] zones) => zones.All(z => mission.touch.touchZones[z].visible);

	void Press(KeyCode? key = null, string button = null)
	{
		// A default argument of null clears any earlier key or button, so each press lasts exactly
		// one frame.
		Host.key = key;
		Host.button = button;
		Host.Frame();
	}

	[Fact]
	public void NTogglesTheLauncherAndBack()
	{
		Press(KeyCode.N);
		Assert.True(mission.rpg.activeSelf);
		Assert.False(mission.gun.activeSelf);
		Assert.True(mission.launcher.enabled);
		// While the launcher is out, touch zones 1 to 5 and both ammo texts are hidden.
		Assert.DoesNotContain(mission.touch.touchZones.Skip(1).Take(5), z => z.visible);
		Assert.False(mission.ammoText.enabled || mission.ammoText2.enabled);

		Press(KeyCode.N);
		Assert.False(mission.rpg.activeSelf);
		Assert.True(mission.gun.activeSelf);
		Assert.False(mission.launcher.enabled);
		Assert.True(ZonesShown(1, 2, 3, 4, 5));
		Assert.True(mission.ammoText.enabled && mission.ammoText2.enabled);
	}

	[Fact]
	public void FireLaunchesOneRocketEveryTwoSeconds()
	{
		Press(KeyCode.N);
		mission.launcher.rocketPosition.position = new Vector3(0, 1, 0);
		Press(button: "Fire");
		GameObject rocket = GameObject.Find("Rocket(Clone)");
		Assert.Equal(0, Vector3.Distance(new Vector3(0, 1, 0), rocket.transform.position));
		// The rocket leaves at speed 10 along the camera's facing.
		Assert.True(Vector3.Distance(new Vector3(10, 0, 0), rocket.GetComponent<Rigidbody>().velocity) < 1e-4f);
		Assert.False(mission.rocketModel.activeSelf);
		// Firing drops numberOfLauncher from 2 to 1 and the text to "1/4".
		Assert.Equal(1, mission.launcher.numberOfLauncher);
		Assert.Equal("1/4", mission.rocketsText.text);

		Host.Run(1.9f);
		// At 1.9 s the cooldown still blocks fire. The rocket model returns at 2 s.
		Press(button: "Fire");
		Assert.Equal(1, mission.launcher.numberOfLauncher);
		Host.Run(0.1f);
		Assert.True(mission.rocketModel.activeSelf);
	}

	[Fact]
	public void TheLastRocketPutsTheLauncherAwayTwoSecondsLater()
	{
		Press(KeyCode.N);
		Press(button: "Fire");
		Host.Run(2);
		Press(button: "Fire");
		// The second shot, two seconds after the first, empties the launcher.
		Assert.Equal(0, mission.launcher.numberOfLauncher);
		Host.Run(1.9f);
		Assert.True(mission.rpg.activeSelf);
		Host.Run(0.2f);
		// Between 1.9 s and 2.1 s after the last shot, the launcher is put away. The rocket text
		// is hidden, both scripts are disabled, the gun and zones 1 to 5 come back, and zone 7 is
		// hidden.
		Assert.False(mission.rpg.activeSelf || mission.rocketsText.gameObject.activeSelf);
		Assert.True(mission.gun.activeSelf);
		Assert.False(mission.launcher.enabled || mission.weapons.enabled);
		Assert.True(ZonesShown(1, 2, 3, 4, 5));
		Assert.False(mission.touch.touchZones[7].visible);
		Assert.True(mission.ammoText.enabled && mission.ammoText2.enabled);
	}
}
