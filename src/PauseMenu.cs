/*
 * Runs the pause screen, showing the current distance as the score. Main clears the game state and
 * resets the ground at once, then after 0.1 s switches to state 4 and resets the player. Resume
 * switches to state 9 and sets RunMenu.isFromPause. Settings opens an immediate-mode window whose
 * sound and music toggles write straight into GameData, which is saved when the window's close
 * button is pressed.
 */
using UnityEngine;

public class PauseMenu : BaseMenuControl {

	private ButtonClickEvent mainEvent;
	private ButtonClickEvent resumeEvent;
	private ButtonClickEvent settingsEvent;
	
	public GameObject mainBtn;
	public GameObject resumeBtn;
	public GameObject SettingsBtn;
	public EasyFontTextMesh scoreText;
	public EasyFontTextMesh pausedText;
	public EasyFontTextMesh scoreTitleText;
	
	private int scoreVal;
	private float scoreDelay;
	
	
	private Rect settingsWindowRect;
	
	private bool isShowSettings;
	
	public GUIStyle closeBtnStyle;
	public GUIStyle normalLabelStyle;
	public GUIStyle checkBoxStyle;
	
	public Texture windowBg;

	private bool isGotoMainMenu;
	private float mainMenuDelay;

	// Use this for initialization
	void Start () {		
		settingsWindowRect = new Rect(ScreenScaler.getX(35), ScreenScaler.getY(275), ScreenScaler.getX(445), ScreenScaler.getY(300));
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(normalLabelStyle.fontSize);
		baseStart();
		mainEvent = mainBtn.GetComponent<ButtonClickEvent>();
		resumeEvent = resumeBtn.GetComponent<ButtonClickEvent>();
		settingsEvent = SettingsBtn.GetComponent<ButtonClickEvent>();
	}

	void OnEnable () {
	}
	
	// Update is called once per frame
	void Update () {
		baseUpdate();
		scoreText.Text = GameLogic.currentDistance.ToString();
		scoreTitleText.Text = "Score";
		pausedText.Text = "Paused";
		
		// The switch to the main menu and the character reset run at least 0.1 s after the click
		// that cleared the game.
		if(isGotoMainMenu)
		{
			mainMenuDelay += Time.deltaTime;
			if(mainMenuDelay > 0.1f)
			{
				isGotoMainMenu = false;
				GameLogic.CURRENT_GAME_STATE = 4;
				resetCharacter();
			}
		}
		
		// This is an else-if chain, so at most one action runs per frame. While a return is
		// pending, a main click falls through to the resume and settings checks.
		if(mainEvent.getIsClicked() && !isGotoMainMenu)
		{
			mainMenuDelay = 0f;
			isGotoMainMenu = true;
			GameLogic.ClearAll();
			GroundGenerator.resetGround = true;			
		}else if(resumeEvent.getIsClicked())
		{
			GameLogic.CURRENT_GAME_STATE = 9;
			RunMenu.isFromPause = true;
		}else if(settingsEvent.getIsClicked())
		{
			isShowSettings = true;
		}	
		
	}
	
	/// <summary>
	/// Finds the object tagged "Player" and, if it has a TombikController, resets the character and
	/// its features and plays the death animation.
	/// </summary>
	public void resetCharacter()
	{
		TombikController tTombikController = GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>();
		if(tTombikController)
		{
			tTombikController.resetCharacter();
			tTombikController.resetFeatures();
			tTombikController.jumpToDeathAnim();
		}
	}
	
	void OnGUI()
	{
		if(isShowSettings)
			settingsWindowRect = GUI.Window(0,settingsWindowRect,DoSettingsWindow,"", new GUIStyle());
	}
	
	void DoSettingsWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(ScreenScaler.getX(0),ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(300)), windowBg);
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(25);
		// Each toggle writes straight into GameData on every GUI event. The values are saved only
		// when Close is pressed.
		GameData.isSoundEnabled = GUI.Toggle(new Rect(ScreenScaler.getX(60), ScreenScaler.getY(40), ScreenScaler.getX(285), ScreenScaler.getY(60)),GameData.isSoundEnabled,string.Empty,checkBoxStyle);
		GameData.isMusicEnabled = GUI.Toggle(new Rect(ScreenScaler.getX(60), ScreenScaler.getY(100), ScreenScaler.getX(285), ScreenScaler.getY(60)),GameData.isMusicEnabled,string.Empty,checkBoxStyle);
		GUI.Label(new Rect(ScreenScaler.getX(80), ScreenScaler.getY(55), ScreenScaler.getX(100), ScreenScaler.getY(50)),"Sound Effects",normalLabelStyle);
		
		GUI.Label(new Rect(ScreenScaler.getX(80), ScreenScaler.getY(115), ScreenScaler.getX(100), ScreenScaler.getY(50)),"Music",normalLabelStyle);
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155), ScreenScaler.getY(220), ScreenScaler.getX(100), ScreenScaler.getY(50)), string.Empty,closeBtnStyle))
		{
			isShowSettings = false;
			GameData.SaveGameData();
		}
	}
}
