/*
 * Handles the UI button actions for menus, pausing and level selection, and unlocks level-select
 * buttons from saved progress. Each scene change sets the target scene name on the
 * LoadingComponent of the object named "LoadingObject" and then sends it "LoadNextLevel", so the
 * name must be set before the message. Start fills the shared level-name table that NextLevel
 * indexes.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
	public GameObject ResumeGameUI;
	public GameObject[] levelLock;
	/// <summary>
	/// Shared by all instances; Start fills it with "UCP Level1" through "UCP Level12", so index i
	/// holds level i + 1.
	/// </summary>
	private static string[] levelNames = new string[12];
	
	private SMSceneManager sceneManager;

	void Start()
	{
		this.sceneManager = GameEnvironment.Instance.SceneManager;

		for (int levelCounter = 0; levelCounter < levelNames.Length; levelCounter++)
		{
			levelNames[levelCounter] = "UCP Level" + (levelCounter + 1);
		}
		
		// If application is started at levelSelection, it will unlock levels by looking at levelProgress on SMSceneManager.
		if(Application.loadedLevelName == "Level Selection")
		{
			// Each index x is compared with levelNames[x], so Levels must list the levels in the
			// same order; a mismatched name leaves that lock in place.
			for(int x = 0; x < sceneManager.Levels.Length; x++)
			{
				// Level 1 doesn't have a lock object, this prevents a null error.
				if(string.Equals(levelNames[x], "UCP Level1"))
					continue;
				
				// search Scene Manager for info regarding levels played
				if(string.Equals(levelNames[x], sceneManager.Levels[x]))
				{
					// if level was never played, do nothing
					if(this.sceneManager.LevelProgress.GetLevelStatus(sceneManager.Levels[x]) == 0)
					{
						continue;
					}

					//if level was played before, deactivate levelLock that is on the level mission button.
					else if(this.sceneManager.LevelProgress.GetLevelStatus(sceneManager.Levels[x]) == SMLevelStatus.Done
					   || this.sceneManager.LevelProgress.GetLevelStatus(sceneManager.Levels[x]) == SMLevelStatus.Visited)
					{
						// Locks start at level 2, so level index x uses lock x - 1; for example x
						// = 1 ("UCP Level2") clears levelLock[0].
						levelLock[x - 1].SetActive(false);
					}
				}
			}
		}
	}
	
	public void NextLevel()
	{
		int loadingNumb;
		
		// Maps the current build index to the next level's name: a loaded index of 3 gives 3 - 3 +
		// 1 = 1, which is "UCP Level2".
		loadingNumb = Application.loadedLevel - 3 + 1;

		GameObject.Find("LoadingObject").GetComponent<LoadingComponent>().levelName = levelNames[loadingNumb];

		GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");

		this.sceneManager.LoadNextLevel();
	}
	
	public void RestartGame()
	{
		GameObject.Find("LoadingObject").GetComponent<LoadingComponent>().levelName = Application.loadedLevelName;

		GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");
	}
	
	public void ResumeGame()
	{
		// Returns GameController to the playing screen
		GameObject.Find("Main Camera").GetComponent<GameController>().ShowPlayingScreen();
		ResumeGameUI.SetActive(false);

		// GetString returns an empty string when the key was never saved, so full volume is the
		// default; otherwise the stored slider text is parsed.
		if(PlayerPrefs.GetString("SliderSfx") == string.Empty)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = float.Parse(PlayerPrefs.GetString("SliderSfx"));
		}

		// Cleared last; StaticAI's Update and Fire check this flag before acting.
		GameController.gamePaused = false;
	}
	
	public void ReturnToMenu()
	{
		GameObject.Find("LoadingObject").GetComponent<LoadingComponent>().levelName = "Main Menu";

		GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");
	}
	
	public void ExitGame()
	{
		exit();
	}

	public void GameStart()
	{
		// No scene name is set here, so the loader uses whatever levelName it already holds.
		AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowInterstitial();

		GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");
	}
	
	public void ReturnMenu()
	{
		GameObject.Find("LoadingObject").GetComponent<LoadingComponent>().levelName = "Main Menu";

		GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");
	}
	
	void exit()
	{
		Application.Quit();
	}

	public void LoadLevels(string levelName)
	{
		foreach(string item in this.sceneManager.Levels)
		{
			if(string.Equals(levelName, item))
			{
				// Only a level with a nonzero status, one played before, can be opened; otherwise
				// nothing loads.
				if(this.sceneManager.LevelProgress.GetLevelStatus(item) != 0)
				{
					GameObject.Find("LoadingObject").GetComponent<LoadingComponent>().levelName = item;

					GameObject.Find("LoadingObject").SendMessage("LoadNextLevel");
				}
			}
		}
	}
}
