// Replacement (not the asset) of the Mad2D scene manager: a scene configuration read from its data file
// (its levels in play order, one a line), and each level's status kept in PlayerPrefs under the
// configuration's name.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Mad2D
{
	public class SMSceneConfiguration
	{
		public string name;
		public string[] levels;
	}

	public static class SMSceneConfigurationLoader
	{
		/// <summary>Reads NAME.txt beside the assemblies.</summary>
		public static SMSceneConfiguration LoadActiveConfiguration(string name) => new SMSceneConfiguration
		{
			name = name,
			levels = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, name + ".txt")).Where(l => l.Trim() != "").ToArray(),
		};
	}

	public class SMLevelProgress
	{
		readonly string configurationName;
		readonly string firstLevel;

		public SMLevelProgress(string configurationName)
		{
			this.configurationName = configurationName;
			firstLevel = SMSceneConfigurationLoader.LoadActiveConfiguration(configurationName).levels[0];
		}

		/// <summary>The first level counts as Visited until it has a status of its own.</summary>
		public SMLevelStatus GetLevelStatus(string level)
		{
			string saved = PlayerPrefs.GetString(configurationName + "/" + level);
			if (saved != "") return (SMLevelStatus)int.Parse(saved);
			return level == firstLevel ? SMLevelStatus.Visited : SMLevelStatus.NotVisited;
		}

		public void SetLevelStatus(string level, SMLevelStatus status) =>
			PlayerPrefs.SetString(configurationName + "/" + level, ((int)status).ToString());
	}
}

public enum SMLevelStatus { NotVisited = 0, Visited, Done }

public class SMSceneManager
{
	public SMSceneManager(Mad2D.SMSceneConfiguration configuration)
	{
		ConfigurationName = configuration.name;
		Levels = configuration.levels;
	}

	public string ConfigurationName { get; }
	public string[] Levels { get; }
	public Mad2D.SMLevelProgress LevelProgress { get; set; }

	/// <summary>Marks the loaded level Done and the next one Visited (unless it is Done), and loads the next one.</summary>
	public void LoadNextLevel()
	{
		string current = Application.loadedLevelName;
		LevelProgress.SetLevelStatus(current, SMLevelStatus.Done);
		int next = Array.IndexOf(Levels, current) + 1;
		if (next == 0 || next == Levels.Length) return;
		if (LevelProgress.GetLevelStatus(Levels[next]) != SMLevelStatus.Done)
			LevelProgress.SetLevelStatus(Levels[next], SMLevelStatus.Visited);
		Application.LoadLevel(Levels[next]);
	}
}
