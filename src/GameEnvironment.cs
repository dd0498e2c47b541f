using Mad2D;

public class GameEnvironment
{
	private static GameEnvironment instance;
	private SMSceneManager sceneManger;
	/// <summary>
	/// Loads the "DemoConfig" scene configuration; level progress is keyed by that configuration's
	/// name.
	/// </summary>
	private GameEnvironment() {
		this.sceneManger = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration("DemoConfig"));
		sceneManger.LevelProgress = new SMLevelProgress (sceneManger.ConfigurationName);
	}
		
	public static GameEnvironment Instance
	{
		get 
		{
			// Created lazily on first access and reused afterwards.
			if (instance == null)
			{
				instance = new GameEnvironment();
			}
			return instance;
		}
	}
	
	public SMSceneManager SceneManger
	{
		get
		{
			return this.sceneManger;
		}
	}
}
