/*
 * Waits three seconds after the scene starts, then loads the Main Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke ("LoadScene", 3f);
	}

	void LoadScene() {
		SceneManager.LoadScene ("Main Menu");
	}
}
