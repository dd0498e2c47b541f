/*
 * Lazily creates one shared scene manager, built from the "DemoConfig" configuration with level
 * progress keyed by that configuration's name, and creates it on the first read of Instance.
 */
using Mad2D;

public class GameEnvironment
{
	private static GameEnvironment instance;
	private SMSceneManager sceneManager;
	private GameEnvironment() {
		this.sceneManager = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration("DemoConfig"));
		sceneManager.LevelProgress = new SMLevelProgress (sceneManager.ConfigurationName);
	}
		
	public static GameEnvironment Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new GameEnvironment();
			}
			return instance;
		}
	}
	
	public SMSceneManager SceneManager
	{
		get
		{
			return this.sceneManager;
		}
	}
}
