/*
 * Tests the menu actions of ApplicationManager: starting the game, level-selection locks, loading
 * levels, moving to the next level, restarting, returning to the menu and quitting. Each test
 * starts from a fresh Host state and builds its scene through Menu. Menu runs one frame so the
 * manager's start-up code runs before the test acts. After an action, one more frame lets the
 * requested level load. Level progress is read and written through
 * GameEnvironment.Instance.SceneManager.LevelProgress, which the menu code reads to decide which
 * locks to hide.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// This is set by the most recent Menu call, so a test can reach the LoadingComponent it just
	/// built.
	/// </summary>
	static LoadingComponent loading;

	/// <summary>
	/// xUnit makes a new instance for each test, so every test begins from a reset Host.
	/// </summary>
	public MenuTests() => Host.Reset();

	/// <summary>The scene with its LoadingObject and the ApplicationManager with a lock for UCP Level2 to Level10, started.</summary>
	static ApplicationManager Menu(string scene)
	{
		Scenes.Load(scene);
		loading = Scenes.Add<LoadingComponent>("LoadingObject");
		ApplicationManager manager = Scenes.Add<ApplicationManager>("ApplicationManager");
		// Range(2, 9) yields 2 through 10, so levelLock[i] belongs to UCP Level(i + 2). For
		// example, index 1 is Lock3.
		manager.levelLock = Enumerable.Range(2, 9).Select(i => new GameObject("Lock" + i)).ToArray();
		Host.Frame();
		return manager;
	}

	static SMLevelStatus Status(string level) => GameEnvironment.Instance.SceneManager.LevelProgress.GetLevelStatus(level);

	[Fact]
	public void GameStartShowsAnAdAndLoadsTheLoadingObjectsScene()
	{
		ApplicationManager manager = Menu("Main Menu");
		loading.levelName = "Level Selection";
		// The ad count is taken before the call, so the test checks a rise of exactly one and not
		// an absolute value.
		int asked = Scenes.Ads.interstitialsAsked;
		manager.GameStart();
		Host.Frame();
		Assert.Equal("Level Selection", Application.loadedLevelName);
		Assert.Equal(asked + 1, Scenes.Ads.interstitialsAsked);
	}

	[Fact]
	public void LevelSelectionHidesTheLocksOfVisitedAndDoneLevelsOnly()
	{
		GameEnvironment.Instance.SceneManager.LevelProgress.SetLevelStatus("UCP Level3", SMLevelStatus.Done);
		GameEnvironment.Instance.SceneManager.LevelProgress.SetLevelStatus("UCP Level5", SMLevelStatus.Visited);
		ApplicationManager manager = Menu("Level Selection");
		bool[] locked = manager.levelLock.Select(l => l.activeSelf).ToArray();
		// UCP Level3 is Done, so index 1 is hidden. UCP Level5 is Visited, so index 3 is hidden.
		// Every other lock stays active.
		Assert.Equal(new[] { true, false, true, false, true, true, true, true, true }, locked);
	}

	[Fact]
	public void LevelsWithoutStatusAndUnknownNamesDoNotLoad()
	{
		// UCP Level1 is Visited right after a reset without any call, so the first level can be
		// loaded from the start.
		Assert.Equal(SMLevelStatus.Visited, Status("UCP Level1"));
		foreach (string name in new[] { "UCP Level3", "Nowhere" })
		{
			// A fresh menu is built on each pass. "UCP Level3" has no status and "Nowhere" is
			// unknown, and neither may leave Level Selection.
			Menu("Level Selection").LoadLevels(name);
			Host.Frame();
			Assert.Equal("Level Selection", Application.loadedLevelName);
		}
		Menu("Level Selection").LoadLevels("UCP Level1");
		Host.Frame();
		Assert.Equal("UCP Level1", Application.loadedLevelName);
	}

	[Fact]
	public void NextLevelRecordsProgressAndUnlocksTheNextLevel()
	{
		Menu("UCP Level1").NextLevel();
		Host.Frame();
		Assert.Equal("UCP Level2", Application.loadedLevelName);
		Assert.Equal(SMLevelStatus.Done, Status("UCP Level1"));
		Assert.Equal(SMLevelStatus.Visited, Status("UCP Level2"));

		ApplicationManager selection = Menu("Level Selection");
		// After Level1 is Done and Level2 is Visited, the Level2 lock (index 0) is hidden and the
		// Level3 lock (index 1) still shows.
		Assert.False(selection.levelLock[0].activeSelf);
		Assert.True(selection.levelLock[1].activeSelf);
		selection.LoadLevels("UCP Level2");
		Host.Frame();
		Assert.Equal("UCP Level2", Application.loadedLevelName);

		Menu("UCP Level2").NextLevel();
		Host.Frame();
		Assert.Equal("UCP Level3", Application.loadedLevelName);
	}

	[Fact]
	public void RestartReloadsTheMissionAndBothMenuButtonsLoadTheMainMenu()
	{
		Menu("UCP Level4").RestartGame();
		// The manager is captured before the frame, so the test can check that the reload
		// destroyed it.
		GameObject old = GameObject.Find("ApplicationManager");
		Host.Frame();
		Assert.Equal("UCP Level4", Application.loadedLevelName);
		Assert.False(old);

		Menu("UCP Level4").ReturnToMenu();
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
		// ReturnToMenu and ReturnMenu are both checked because each must load Main Menu.
		Menu("UCP Level4").ReturnMenu();
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ExitAsksTheApplicationToQuit()
	{
		Menu("Main Menu").ExitGame();
		// No frame is run: the quit request is recorded as soon as ExitGame is called.
		Assert.True(Host.quitAsked);
	}
}
