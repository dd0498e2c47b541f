using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	/// <summary>Loads the named scene empty; the test builds its objects.</summary>
	public static void Load(string name)
	{
		Application.LoadLevel(name);
		Host.Frame();
	}

	public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	public static AppAdvisory.Ads.AdsManager Ads => AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance;
}
