using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the "LoadingObject"; LoadNextLevel loads the scene named by levelName.
/// </summary>
public class LoadingComponent : MonoBehaviour
{
	public string levelName;

	void LoadNextLevel()
	{
		SceneManager.LoadScene(levelName);
	}
}
