/*
 * Runs a level's flow. At start it resets shared static state, applies the saved volume and touch
 * sensitivity, and notes which objective kinds exist in the scene. Each frame GameObjectiveLogic
 * ticks off objectives whose scene objects are gone. Once the cleared count reaches the objective
 * list size, the level ends, either with a timed return to the menu or with a brief slow motion
 * and then the clear screen. HidePlayingScreen and ShowPlayingScreen switch the HUD, input and
 * enemy AI off and on together, including for pause and death.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Mad2D;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Parallel to AIPackActive: AIPackActive[n] is the activation flag for waypoint group n, and
	/// WaypointStatus reads indices 0 to 5.
	/// </summary>
	public GameObject[] NumberOfWaypoints;
	public bool[] AIPackActive;
	public GameObject player;
	public GameObject playerGun;
	public GameObject control;
	public GameObject healthBar;
	public GameObject gameOverUI;
	public GameObject levelClearUI;
	public GameObject resumeUI;
	public GameObject cameraScript;
	public GameObject missionUI;
	public List<GameObject> objectiveList;
	public GUISkin guiSkin;
	/// <summary>
	/// Static fields outlive scene loads, so Start resets all four each time a level begins.
	/// </summary>
	public static bool explosivePick;
	public static bool levelComplete;
	public static bool gamePaused;
	public static float playerHealth;
	/// <summary>
	/// When raised, GameObjectiveLogic counts the Humvee objective on the next frame with no scene
	/// lookup, then lowers the flag.
	/// </summary>
	public bool isExplosivePlace;
	public TouchController touchController;

	private FPSPlayer fpsPlayer;
	private bool deathAds;
	private bool isEnemyMachineGun;
   	private bool isEnemy;
	private bool isSniper;
	private bool isWeapon;
	private bool isFindBomb;
	private bool isTank;

	//objective logic & size
	private int TotalObjective;
	/// <summary>
	/// Incremented once per cleared objective kind; the level is complete when this equals
	/// TotalObjective.
	/// </summary>
	private int clearObjective;
	private LauncherFire rocketFire;

	// game UI scaling parameters
	private float width = 2208; // viewport width from the original tuning
	private float height = 1242; // viewport height from the original tuning

	//Slowwing game UI before victry
	private float gameSlowingTime = 1f;
	
	// Use this for initialization
	void Start () {
		playerHealth = 100;
		gamePaused = false;
		levelComplete = false;
		explosivePick = false;
		isExplosivePlace = false;

		fpsPlayer = GameObject.Find ("!!!FPS Player").GetComponent<FPSPlayer>();

		// A missing key reads as an empty string, so full volume is used until a volume has been
		// saved.
		if (PlayerPrefs.GetString("SliderSfx") == string.Empty)
			AudioListener.volume = 1;
		else
			AudioListener.volume = float.Parse(PlayerPrefs.GetString("SliderSfx"));

		// On first run the default 0.1 is stored, so later loads take the parse path.
		if (PlayerPrefs.GetString("SliderSensitivity") == string.Empty) {
			touchController.touchZones[6].axisValScale = 0.1f;		// sensitivity
			PlayerPrefs.SetString("SliderSensitivity", "0.1");
		}
		else
			touchController.touchZones[6].axisValScale = float.Parse(PlayerPrefs.GetString("SliderSensitivity"), System.Globalization.CultureInfo.InvariantCulture);

		//for Enemy Objective List
		if (GameObject.FindGameObjectWithTag("MachineGun") != null)
			isEnemyMachineGun = true;
		// Each flag marks an objective kind present at start; GameObjectiveLogic watches only the
		// flagged kinds.
		if (GameObject.FindGameObjectWithTag ("Flesh") != null)
			isEnemy = true;
		if (GameObject.FindGameObjectWithTag ("Sniper") != null)
			isSniper = true;
		if (GameObject.Find ("Pickup_Sniper") != null)
			isWeapon = true;
		if (GameObject.Find ("Old-timer bomb prefab") != null)
			isFindBomb = true;
		if (GameObject.FindGameObjectWithTag ("Enemy Tank") != null)
			isTank = true;
			
		// This count is taken once. With an empty objectiveList both counts are zero, so Update
		// takes the completion branch on the first frame.
		TotalObjective = objectiveList.Count;
		print (TotalObjective);
		ShowPlayingScreen ();
		rocketFire = GameObject.Find ("Main Camera").GetComponent<LauncherFire>();
		// Shows rockets as loaded/total; for example, 2 and 10 give "2/10".
		if (GameObject.Find ("RLText") != null)
			GameObject.Find ("RLText").GetComponent<Text> ().text = rocketFire.numberOfLauncher.ToString () + "/" + rocketFire.totalRocket.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		//System Logic
		if (TotalObjective == clearObjective) {
			// When the loaded level index is 12, the menu loads 7 seconds later. Setting
			// levelComplete at once keeps the Invoke from being scheduled again on later frames.
			if (Application.loadedLevel == 12) {
				if(!levelComplete) {
					Invoke ("GameComplete", 7f);
					levelComplete = true;
				}
			} else {
				// Time.deltaTime is scaled by timeScale, so at 0.2 the 1-second countdown below
				// lasts about 5 real seconds.
				if (!levelComplete)
					Time.timeScale = 0.2f;
				
				gameSlowingTime -= Time.deltaTime;
				if (gameSlowingTime <= 0f) {
					levelComplete = true;
					Time.timeScale = 1f;

					// deathAds is shared with the death branch in GameUIStatus, so once it is set
					// here the game-over screen is no longer triggered.
					if (deathAds == false) {
						AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowInterstitial();
						deathAds = true;
					}

					GameUIStatus ();
				}
			}
		} else {
			GameObjectiveLogic();
		}

		//UI Logic
		GameUIStatus ();
	}

	/// <summary>
	/// For each kind flagged in Start, once no matching object is left in the scene, this activates
	/// the objectiveList entry with that name, counts it, and clears the flag so it is counted only
	/// once.
	/// </summary>
	void GameObjectiveLogic() {
		healthBar.GetComponent<EnergyBar>().valueCurrent = (int)fpsPlayer.hitPoints;
		if (isEnemy) {
			if (GameObject.FindGameObjectWithTag ("Flesh") == null) {
				int index = objectiveList.FindIndex (item => item.name == "Enemy");
				objectiveList [index].SetActive (true);
				clearObjective++;
				isEnemy = false;
			}
		}
		if (isSniper) {
			if (GameObject.FindGameObjectWithTag ("Sniper") == null) {
				int index = objectiveList.FindIndex (item => item.name == "Sniper");
				objectiveList [index].SetActive (true);
				clearObjective++;
				isSniper = false;
			}
		}

		if (isWeapon) {
			if (GameObject.Find ("Pickup_Sniper") == null) {
				int index = objectiveList.FindIndex (item => item.name == "Pickup");
				objectiveList [index].SetActive (true);
				clearObjective++;
				isWeapon = false;
			}
		}
		if (isEnemyMachineGun) {
			if (GameObject.FindGameObjectWithTag ("MachineGun") == null) {
				int index = objectiveList.FindIndex (item => item.name == "MachineGun");
				objectiveList [index].SetActive (true);
				clearObjective++;
				isEnemyMachineGun = false;
			}
		}
		if (isFindBomb) {
			if (GameObject.Find ("Old-timer bomb prefab") == null) {
				int index = objectiveList.FindIndex (item => item.name == "TimerBomb");
				objectiveList [index].SetActive (true);
				// Also raises the shared explosivePick flag.
				explosivePick = true;
				clearObjective++;
				isFindBomb = false;
			}
		}
		if (isExplosivePlace) {
			int index = objectiveList.FindIndex (item => item.name == "Humvee");
			objectiveList [index].SetActive (true);
			clearObjective++;
			isExplosivePlace = false;
		}
		if (isTank) {
			if (GameObject.FindGameObjectWithTag ("Enemy Tank") == null) {
				int index = objectiveList.FindIndex (item => item.name == "Tank");
				objectiveList [index].SetActive (true);
				clearObjective++;
				isTank = false;
			}
		}
	}
	
	/// <summary>
	/// The death branch runs once, guarded by deathAds: it shows game over, freezes play, disables
	/// the player object, stores the final hit points in playerHealth and requests a video ad.
	/// Otherwise a completed level shows the clear screen.
	/// </summary>
	void GameUIStatus() {
		if (fpsPlayer.hitPoints < 1) {
			if (deathAds == false) {
				gameOverUI.SetActive (true);
				HidePlayingScreen ();
				GameObject.Find ("!!!FPS Player").SetActive (false);
				deathAds = true;
				playerHealth = fpsPlayer.hitPoints;
				GameObject.Find ("AmmoText(Clone)").SetActive (false);
				AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowVideoAds();
			}
		} else if (levelComplete)
		{
			levelClearUI.SetActive(true);
			HidePlayingScreen ();
		}
	}

	/// <summary>
	/// For packs 0 to 4, once a group is down to at most one child while still flagged, this clears
	/// the flag so the step fires once and activates the next pack a second later. Invoke finds
	/// methods by name, so each string must match a method name exactly.
	/// </summary>
	void WaypointStatus () {
		if (NumberOfWaypoints [0].transform.childCount <= 1 && AIPackActive [0] == true)
		{
			AIPackActive[0] = false;
			Invoke ("ActiveSecondAIPack", 1f);
			HidePlayingScreen();
		}
		
		if (NumberOfWaypoints [1].transform.childCount <= 1 && AIPackActive [1] == true)
		{
			AIPackActive[1] = false;
			Invoke ("ActiveThirdAIPack", 1f);
			HidePlayingScreen();
		}
		
		if (NumberOfWaypoints [2].transform.childCount <= 1 && AIPackActive [2] == true)
		{
			AIPackActive[2] = false;
			Invoke ("ActiveForthAIPack", 1f);
			HidePlayingScreen();
		}
		
		if (NumberOfWaypoints [3].transform.childCount <= 1 && AIPackActive [3] == true)
		{
			AIPackActive[3] = false;
			Invoke ("ActiveFifthAIPack", 1f);
			HidePlayingScreen();
		}
		
		if (NumberOfWaypoints [4].transform.childCount <= 1 && AIPackActive [4] == true)
		{
			AIPackActive[4] = false;
			Invoke ("ActiveSixthhAIPack", 1f);
			HidePlayingScreen();
		}
	}

	/// <summary>
	/// Each Active...AIPack method shows its waypoint group and flags it, so WaypointStatus can
	/// advance from that pack in turn.
	/// </summary>
	void ActiveSecondAIPack ()
	{
		NumberOfWaypoints [1].SetActive (true);
		AIPackActive [1] = true;
	}
	
	void ActiveThirdAIPack ()
	{
		NumberOfWaypoints [2].SetActive (true);
		AIPackActive [2] = true;
	}
	
	void ActiveForthAIPack ()
	{
		NumberOfWaypoints [3].SetActive (true);
		AIPackActive [3] = true;
	}
	
	void ActiveFifthAIPack ()
	{
		NumberOfWaypoints [4].SetActive (true);
		AIPackActive [4] = true;
	}
	
	void ActiveSixthhAIPack ()
	{
		NumberOfWaypoints [5].SetActive (true);
		AIPackActive [5] = true;
	}

	/// <summary>
	/// Disables the HUD, player input and look script, and stops the AI, attack and navigation of
	/// every Flesh-tagged enemy; ShowPlayingScreen reverses each step.
	/// </summary>
	public void HidePlayingScreen () {
		healthBar.SetActive(false);
		playerGun.SetActive(false);
		player.GetComponent<InputControl>().enabled = false;
		player.GetComponent<FPSPlayer>().enabled = false;
		control.SetActive(false);

		cameraScript.GetComponent<SmoothMouseLook>().enabled = false;
		missionUI.SetActive(false);
		GameObject.Find("AmmoText(Clone)").GetComponent<GUIText>().enabled = false;
		GameObject.Find("AmmoText2").GetComponent<GUIText>().enabled = false;
		
		if (GameObject.FindGameObjectsWithTag("Flesh") != null) {
			foreach ( GameObject obj in GameObject.FindGameObjectsWithTag("Flesh")) {
				obj.GetComponent<AdvanceAI>().enabled = false;
				obj.GetComponent<NPCAttack>().enabled = false;
				obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			}
		}
	}
	
	public void ShowPlayingScreen () {
		playerGun.SetActive(true);
		player.GetComponent<InputControl>().enabled = true;
		healthBar.SetActive(true);
		control.SetActive(true);
		player.GetComponent<FPSPlayer>().enabled = true;
		
		cameraScript.GetComponent<SmoothMouseLook>().enabled = true;
		missionUI.SetActive(true);
		GameObject.Find("AmmoText(Clone)").GetComponent<GUIText>().enabled = true;
		GameObject.Find("AmmoText2").GetComponent<GUIText>().enabled = true;
		
		if (GameObject.FindGameObjectsWithTag("Flesh") != null) {
			foreach ( GameObject obj in GameObject.FindGameObjectsWithTag("Flesh")) {
				obj.GetComponent<AdvanceAI>().enabled = true;
				obj.GetComponent<NPCAttack>().enabled = true;
				obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Scales the GUI from the 2208x1242 layout to the screen. For example, on 1104x621 both
	/// factors are 0.5, so the pause button at 2040,40 with size 90 lands at 1020,20 with size 45.
	/// </summary>
	void OnGUI() {
		float svw = Screen.width / width;
		float svh = Screen.height / height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(svw, svh, 1));

		// Pausing is offered only while playing, alive and not complete. The button and the P key
		// both mute audio, show the resume UI and freeze play, but only the button shows an
		// interstitial.
		if (!gamePaused && fpsPlayer.hitPoints > 1 && !levelComplete) {
			if (GUI.Button (new Rect (2040, 40, 90, 90), "", guiSkin.customStyles [0])) {
				gamePaused = true;
				AudioListener.volume = 0;
				resumeUI.SetActive(true);
				HidePlayingScreen();

				AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowInterstitial();
			}
			if (Input.GetKeyDown (KeyCode.P)) {
				gamePaused = true;
				AudioListener.volume = 0;
				resumeUI.SetActive(true);
				HidePlayingScreen();
			}
		}
	}
		
	/// <summary>
	/// Called by name through Invoke from Update.
	/// </summary>
	void GameComplete () {
		Application.LoadLevel ("Main Menu");
	}
}
