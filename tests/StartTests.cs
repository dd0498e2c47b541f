/*
 * Checks that LoadMenu in Splash loads Main Menu, level index 1, on the frame after three seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashLoadsMainMenuAfterThreeSeconds()
	{
		Host.Reset();
		Scenes.Add<LoadMenu>("LoadMenu");
		Host.Run(3);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Equal(1, Application.loadedLevel);
	}
}
