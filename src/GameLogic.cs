using UnityEngine;

/// <summary>
/// Holds the game state and moves it on: shows the current state's menu, starts a run once the
/// intro has played, ends it after the catch, and leads to game over or the missions screen.
/// States: 0 run, 1 intro, 2 caught, 3 game over, 4 main menu, 5 runners, 6 shop, 7 pause,
/// 8 friends, 9 resuming, 10 surprise, 11 all missions completed.
/// </summary>
public class GameLogic : MonoBehaviour {

	public static int CURRENT_GAME_STATE = 4;
	public static int CURRENT_CHARACTER = 0;
	public static int currentDistance = 0;
	public static int currentCredit = 0;
	public static bool isBestScore = false;

	/// <summary>
	/// Menu roots, each with a BaseMenuControl; the one whose MenuStateId is the current state is
	/// activated, and the menus deactivate themselves once slid out.
	/// </summary>
	public GameObject[] menus;
	private BaseMenuControl[] menuControls;

	private Animation introAnim;
	private CameraControl cameraScript;
	private bool wasIntroPlaying;

	private int oldState;
	private float stateTimeCount;
	private bool isSurprisePlayed;

	// Time spent caught before the run ends, and the waits of the resume and surprise states.
	private float caughtTimeout = 2f;
	private float resumeTimeout = 1f;
	private float surpriseTimeout = 2f;

	private static string[] destroyTags = new string[] { "barrier", "barrierRamp", "credit", "eagle" };
	private static string[] pooledTags = new string[] { "zipzip", "magnetic", "x2", "health", "headStart" };

	void Awake () {
		GameData.LoadGameData();
		MissionControl.LoadMissions();
		CURRENT_CHARACTER = GameData.SelectedGameCharacter;
		oldState = CURRENT_GAME_STATE;

		menuControls = new BaseMenuControl[menus.Length];
		for (int i = 0; i < menus.Length; i++) {
			menuControls[i] = menus[i].GetComponent<BaseMenuControl>();
		}
	}

	void Start () {
		GameObject cam = GameObject.Find("Main Camera");
		introAnim = cam.GetComponent<Animation>();
		cameraScript = cam.GetComponent<CameraControl>();
	}

	void Update () {
		showMenu();

		// A new state restarts its timer. A replay from game over (3 -> 0) starts a fresh run.
		if (CURRENT_GAME_STATE != oldState) {
			if (CURRENT_GAME_STATE == 0 && oldState == 3) {
				startRun();
			}
			oldState = CURRENT_GAME_STATE;
			stateTimeCount = 0f;
			wasIntroPlaying = false;
			isSurprisePlayed = false;
		}
		stateTimeCount += Time.deltaTime;

		switch (CURRENT_GAME_STATE) {
		case 1:
			// The camera plays its intro in state 1; the run starts when it has finished.
			if (introAnim && introAnim.isPlaying) {
				wasIntroPlaying = true;
			} else if (wasIntroPlaying || !introAnim) {
				startRun();
				CURRENT_GAME_STATE = 0;
			}
			break;
		case 2:
			if (stateTimeCount >= caughtTimeout) {
				endRun();
			}
			break;
		case 9:
			if (stateTimeCount >= resumeTimeout) {
				CURRENT_GAME_STATE = 0;
			}
			break;
		case 10:
			if (!isSurprisePlayed) {
				isSurprisePlayed = true;
				cameraScript.playSoundEffect(CameraControl.SOUND_EFFECT_SUPRISE);
			}
			if (stateTimeCount >= surpriseTimeout) {
				CURRENT_GAME_STATE = 4;
			}
			break;
		}
	}

	private void showMenu() {
		for (int i = 0; i < menus.Length; i++) {
			if (menuControls[i] && menuControls[i].MenuStateId == CURRENT_GAME_STATE && !menus[i].activeSelf) {
				menus[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Clears the counters of the run that begins.
	/// </summary>
	private void startRun() {
		currentDistance = 0;
		currentCredit = 0;
		isBestScore = false;
		MissionControl.jumpCount = 0;
	}

	/// <summary>
	/// Scores the run and keeps its coins; the distance and coins stay set for the game over menu.
	/// A run that completes the set raises the multiplier first, so the best score is the score the
	/// game over menu shows (it multiplies by the current multiplier).
	/// </summary>
	private void endRun() {
		bool isAllMissionsDone = MissionControl.CheckMissions(currentDistance, currentCredit, MissionControl.jumpCount);
		if (isAllMissionsDone) {
			// Rounded to one decimal so repeated steps of 0.1 stay exact in the menus.
			GameData.ScoreMultiplier = (float)System.Math.Round(GameData.ScoreMultiplier + 0.1f, 1);
			MissionControl.NextSet();
		}

		int score = (int)(currentDistance * GameData.ScoreMultiplier);
		if (score > GameData.BestScore) {
			GameData.BestScore = score;
			isBestScore = true;
		}
		GameData.EarnedCredit += currentCredit;
		GameData.RunCount++;
		GameData.sendPlayCount();
		GameData.SaveGameData();

		ClearAll();
		GroundGenerator.resetGround = true;

		CURRENT_GAME_STATE = isAllMissionsDone ? 11 : 3;
	}

	/// <summary>
	/// Removes what the runs spawned: barriers, coins, power-ups (handed back to their pool), the
	/// eagle and the friend boards.
	/// </summary>
	public static void ClearAll() {
		for (int t = 0; t < destroyTags.Length; t++) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag(destroyTags[t]);
			for (int i = 0; i < objs.Length; i++) {
				Destroy(objs[i]);
			}
		}
		for (int t = 0; t < pooledTags.Length; t++) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag(pooledTags[t]);
			for (int i = 0; i < objs.Length; i++) {
				ObjectPooling.Despawn(objs[i]);
			}
		}
		FriendBoard[] boards = FindObjectsOfType<FriendBoard>();
		for (int i = 0; i < boards.Length; i++) {
			Destroy(boards[i].gameObject);
		}
	}
}
