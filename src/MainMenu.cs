/*
 * Runs the main menu screen. Each frame Update rescales the layout to the screen, polls the seven
 * menu buttons, and either changes GameLogic.CURRENT_GAME_STATE or opens one of three IMGUI modal
 * windows (settings, mail, missions), which OnGUI draws while their show flags are set. A window's
 * close button only clears isModalWindowVisible; Update then waits disableWindowTimeOut before
 * clearing the show flags. The mail list comes from GameData.requestList, and each change to it is
 * fingerprinted into PlayerPrefs to decide whether the mail button pulses. OnEnable may open the
 * missions window once, fetch Facebook requests, or jump to state 10 depending on the run count.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class MainMenu : BaseMenuControl
{
	public EasyFontTextMesh creditText;
	
	/// <summary>
	/// Cached from the button objects in Start and polled with getIsClicked every Update.
	/// </summary>
	private ButtonClickEvent meEvent;
	private ButtonClickEvent playEvent;
	private ButtonClickEvent shopEvent;
	private ButtonClickEvent settingsEvent;
	private ButtonClickEvent friendsEvent;
	private ButtonClickEvent mailEvent;
	private ButtonClickEvent missionEvent;
	
	public GameObject meBtn;
	public GameObject playBtn;
	public GameObject ShopBtn;
	public GameObject SettingsBtn;
	public GameObject friendsBtn;
	public GameObject mailBtn;
	public GameObject missionBtn;
	
	/// <summary>
	/// Select which window OnGUI draws; they stay true until the close delay in Update runs out or,
	/// for settings, the game state leaves this menu.
	/// </summary>
	private bool isShowSettings = false; 
    private bool isShowMails = false;	
	private bool isShowMissions = false;	
	
	private Rect settingsWindowRect;
	private Rect mailWindowRect;
	private Rect missionWindowRect;
	
	public Texture windowBg;
    public Texture rowBg;
	public Texture checkedTexture;
	public Texture unCheckedTexture;
	public GUIStyle closeBtnStyle;
    public GUIStyle acceptBtnStyle;
	public GUIStyle normalLabelStyle;
	public GUIStyle checkBoxStyle;
	
	public Color rowColor;
	public Color row2Color;
    public Color rowFontColor;
    public Color row2FontColor;
    public Color settingsFontColor;
	
	private Vector3 mailBtnBaseScale;
	/// <summary>
	/// Sine phase in radians for the mail button pulse, advanced by 7 per second while new requests
	/// are flagged.
	/// </summary>
	private float mailBtnScaleFactor = 0.0f;
	
	private Vector2 scrollPosition = Vector2.zero;
		
	/// <summary>
	/// Set when a window opens and cleared by that window's close button; while false, Update
	/// counts toward disableWindowTimeOut and then hides every window.
	/// </summary>
	private bool isModalWindowVisible = false;
	
	private float disableWindowTimeOut = 0.1f;
	private float disableWindowTimeCount = 0.0f;
	
	/// <summary>
	/// Unscaled base values, captured once, so that elementOriantation rescales from them on every
	/// call instead of rescaling an already scaled value.
	/// </summary>
	private Vector3 creditTextInitPosition;
	private int normalLabelInitFontSize;
	
	private bool isNotifEnabled;
    /// <summary>
    /// Static, so it is shared by every MainMenu instance; OnEnable fetches the request list only
    /// while it is true.
    /// </summary>
    private static bool isFbInit = false;
	// Use this for initialization
	void Start ()
	{
		// Must run before elementOriantation, which overwrites the position and the font size
		// using these saved bases.
		creditTextInitPosition = creditText.transform.position;
		normalLabelInitFontSize = normalLabelStyle.fontSize;
		
		elementOriantation();
		
		baseStart();
		meEvent = (ButtonClickEvent)meBtn.GetComponent(typeof(ButtonClickEvent));
		playEvent = (ButtonClickEvent)playBtn.GetComponent(typeof(ButtonClickEvent));
		shopEvent = (ButtonClickEvent)ShopBtn.GetComponent(typeof(ButtonClickEvent));
		settingsEvent = (ButtonClickEvent)SettingsBtn.GetComponent(typeof(ButtonClickEvent));
		friendsEvent = (ButtonClickEvent)friendsBtn.GetComponent(typeof(ButtonClickEvent));
		mailEvent = (ButtonClickEvent)mailBtn.GetComponent(typeof(ButtonClickEvent));
		missionEvent = (ButtonClickEvent)missionBtn.GetComponent(typeof(ButtonClickEvent));
		
		mailBtnBaseScale = mailBtn.transform.localScale;
		
        if (GameData.isFacebookEnabled)
        {
            isFbInit = false;
            FacebookHelper.getInstance().Init("mainMenuGuiElements");
		}
    }
	
	void OnEnable()
	{
        if (isFbInit)
        {
            FacebookHelper.getInstance().getRequestList();
        }

		// Opens the missions window automatically the first time the menu is enabled after help is
		// finished; the flag is saved at once, so later enables skip it.
		if(!GameData.isMissionWindowShowed)
		{
			if(GameData.isHelpFinished)
			{
				GameData.isMissionWindowShowed = true;
				GameData.SaveGameData();
				isShowMissions = true;
				isModalWindowVisible = true;
			}
		}
		
		// May switch the game state to 10 before the menu is used.
		checkForSpurise();
	}
	
	void OnDisable() {}
	
	/// <summary>
	/// Converts the design-space window rects, font size and credit text position to screen units.
	/// Update calls it every frame, so size changes are picked up, and any window rect that
	/// GUI.Window returned is reset each frame.
	/// </summary>
	void elementOriantation()
	{
		ScreenScaler.init();
		settingsWindowRect = new Rect(ScreenScaler.getX(35), ScreenScaler.getY(175), ScreenScaler.getX(445),  ScreenScaler.getY(300));
		mailWindowRect = new Rect(ScreenScaler.getX(35), ScreenScaler.getY(35), ScreenScaler.getX(445),  ScreenScaler.getY(600));
		missionWindowRect = new Rect(ScreenScaler.getX(20), ScreenScaler.getY(160), ScreenScaler.getX(460),  ScreenScaler.getY(400));
		
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(normalLabelInitFontSize);
		
		// Only x is rescaled, through getNormX; y and z keep their captured values.
		creditText.transform.position = new Vector3(ScreenScaler.getNormX(creditTextInitPosition.x), 
			creditTextInitPosition.y, creditTextInitPosition.z);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		elementOriantation();
		baseUpdate();
		
		// The flag is consumed here, so each change to the list is fingerprinted once.
		if (GameData.isRequestlistModified)
		{
			GameData.isRequestlistModified = false;
            checkIsNewRequests();
		}

		creditText.Text = GameData.GetAvailCredit().ToString();
		
		// At most one button acts per frame, tested in the order below; while any window is shown
		// the menu buttons are ignored.
		if(!isShowSettings && !isShowMails && !isShowMissions)
		{
			if(meEvent.getIsClicked())
			{
				GameLogic.CURRENT_GAME_STATE = 5;
				GameData.trackEvent("menu", "runners", string.Empty, 1);
			}
			else if(playEvent.getIsClicked())
			{
				// Play acts only from state 4, and its return skips the close timer, the Back key
				// check and the mail animation for this frame.
				if(GameLogic.CURRENT_GAME_STATE == 4)
				{
					GameLogic.CURRENT_GAME_STATE = 1;
					
					CameraControl.playMusicFromZero = true;
					GameObject.Find("Main Camera").GetComponent<CameraControl>().playSoundEffect(CameraControl.SOUND_EFFECT_MORUK);
					return;
				}
			}		
			else if(shopEvent.getIsClicked())
			{
				GameLogic.CURRENT_GAME_STATE = 6;
				GameData.trackEvent("menu", "shop", string.Empty, 1);
			}
			else if(settingsEvent.getIsClicked())
			{
				isNotifEnabled = GameData.IsNotifEnabled();
				isShowSettings = true;
				isModalWindowVisible = true;
				GameData.trackEvent("menu", "settings", string.Empty, 1);
			}		
			else if(friendsEvent.getIsClicked())
			{
				GameLogic.CURRENT_GAME_STATE = 8;
				GameData.trackEvent("menu", "top", string.Empty, 1);
			}
			else if(mailEvent.getIsClicked())
			{
				isShowMails = true;
		        isModalWindowVisible = true;
			}
			else if(missionEvent.getIsClicked())
			{
				isShowMissions = true;
		        isModalWindowVisible = true;
			}
		}
		else
		{
			//prevent ignoored clicks by buttons under modal window
			meEvent.getIsClicked();
			playEvent.getIsClicked();
			shopEvent.getIsClicked();
			settingsEvent.getIsClicked();
			friendsEvent.getIsClicked();
			mailEvent.getIsClicked();
			missionEvent.getIsClicked();
		}
		
		// Example: a close click sets isModalWindowVisible false; at 60 fps the counter passes 0.1
		// s after 6 or 7 frames, and then all three flags clear. The counter resets to 0 on any
		// frame where a window is visible.
		if(!isModalWindowVisible)
        {
		    disableWindowTimeCount += Time.deltaTime;
	        if(disableWindowTimeCount >= disableWindowTimeOut)
	        {
		        isShowMails = false;
		        isShowSettings = false;
				isShowMissions = false;
	        }
        }
		else
		{
			disableWindowTimeCount = 0;
		}
		
		// close window if move to another game state
		if(GameLogic.CURRENT_GAME_STATE != MenuStateId)
		{
			isShowSettings = false;
		}
		
		// The Back key on Android is handed to the activity's showCloseDialog method instead of
		// quitting directly.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			quitApplicationAndroid();
		}
		
		animMailBtn();
	}
	
	void OnGUI()
    {
		if(isShowSettings)
		{
			// All three windows share id 0 and an empty GUIStyle, so only the textures drawn
			// inside each window appear.
			settingsWindowRect = GUI.Window(0, settingsWindowRect, DoSettingsWindow, string.Empty, new GUIStyle());
        }
		
		if(isShowMails)
        {
            mailWindowRect = GUI.Window(0, mailWindowRect, DoMailWindow, string.Empty, new GUIStyle());
			// Drawing the mail window clears the pulse flag on every GUI pass, so the button stops
			// pulsing while the list is open.
			GameData.isNewRequestsAvailable = false;
        }
		
		if(isShowMissions)
        {
            missionWindowRect = GUI.Window(0, missionWindowRect, DoMissionWindow, string.Empty, new GUIStyle());
        }
    }
	
	/// <summary>
	/// The mail button is shown only while the request list has entries. The scale factor (6 + sin)
	/// * 0.2 ranges from 1.0 at sin = -1 to 1.4 at sin = 1, so the button grows to at most 40 %
	/// above its base size, once every 2π/7 ≈ 0.9 s.
	/// </summary>
	void animMailBtn()
	{
		if(GameData.requestList.Count > 0)
		{
			if(!mailBtn.activeSelf)
			{
				mailBtn.SetActive(true);
			}
			
			if(GameData.isNewRequestsAvailable)
			{
				mailBtnScaleFactor += 7.0f * Time.deltaTime;
				mailBtn.transform.localScale = mailBtnBaseScale * ((6.0f + Mathf.Sin(mailBtnScaleFactor)) * 0.2f);
			}
			else 
			{
				mailBtn.transform.localScale = mailBtnBaseScale;
			}
		}
		else
		{
			if(mailBtn.activeSelf)
			{
				mailBtn.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The toggles write straight into GameData on every GUI pass, but SaveGameData runs only on
	/// close. The shared label style's size and colour are saved and then restored, so that other
	/// windows keep their own look.
	/// </summary>
	void DoSettingsWindow(int windowID) 
	{
		//background
		GUI.DrawTexture( new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(410),  ScreenScaler.getY(300)), windowBg );
			
		int existingFontSize = normalLabelStyle.fontSize;
		Color existingTextColor = normalLabelStyle.normal.textColor;
		
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(25);
		normalLabelStyle.normal.textColor = settingsFontColor;
		
		GameData.isSoundEnabled = GUI.Toggle(new Rect(ScreenScaler.getX(60), ScreenScaler.getY(40), ScreenScaler.getX(285),  ScreenScaler.getY(60)) , GameData.isSoundEnabled, string.Empty, checkBoxStyle);
		GameData.isMusicEnabled = GUI.Toggle(new Rect(ScreenScaler.getX(60), ScreenScaler.getY(100), ScreenScaler.getX(285),  ScreenScaler.getY(60)) , GameData.isMusicEnabled, string.Empty, checkBoxStyle);
		
		GUI.Label(new Rect(ScreenScaler.getX(80), ScreenScaler.getY(55), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "Sound Effects", normalLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(80), ScreenScaler.getY(115), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "Music", normalLabelStyle);
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155), ScreenScaler.getY(235), ScreenScaler.getX(100),  ScreenScaler.getY(50)) , string.Empty, closeBtnStyle))
		{
			// Writes back the notification setting that was read when the window opened.
			GameData.setNotifEnabled(isNotifEnabled);
			
			isModalWindowVisible = false;
			
			GameData.SaveGameData();
		}
		
		normalLabelStyle.normal.textColor = existingTextColor;
		normalLabelStyle.fontSize = existingFontSize;
         
	}
	
	void DoMissionWindow(int windowID) 
	{
		//background
		GUI.DrawTexture( new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(445),  ScreenScaler.getY(400)), windowBg );
		
		int existingFontSize = normalLabelStyle.fontSize;
		Color existingTextColor = normalLabelStyle.normal.textColor;
		
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(30);
		GUI.Label(new Rect(ScreenScaler.getX(90), ScreenScaler.getY(20), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "COMPLETE MISSIONS", normalLabelStyle);
		
		GUI.Label(new Rect(ScreenScaler.getX(180), ScreenScaler.getY(50), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "EARN", normalLabelStyle);
		normalLabelStyle.normal.textColor = new Color(0.0f, 0.5f, 0.55f);
		normalLabelStyle.fontSize = (int)ScreenScaler.getX(35);
		// Shows the multiplier one step of 0.1 ahead, with one decimal: a ScoreMultiplier of 1.5
		// displays "x1.6 SCORE MULTIPLIER".
		GUI.Label(new Rect(ScreenScaler.getX(55), ScreenScaler.getY(90), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "x"+string.Format("{0:0.0}", GameData.ScoreMultiplier + 0.1) + " SCORE MULTIPLIER", normalLabelStyle);

		normalLabelStyle.normal.textColor = existingTextColor;

		normalLabelStyle.fontSize = (int)ScreenScaler.getX(20);
		
		GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(150), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "1)", normalLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(200), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "2)", normalLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(250), ScreenScaler.getX(100),  ScreenScaler.getY(50)), "3)", normalLabelStyle);
		
		// Reads entries 0 to 2 of missionList, so the list needs at least three missions.
		if(MissionControl.missionList[0].isFinished)
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(140), ScreenScaler.getX(40), ScreenScaler.getY(40)), checkedTexture);
		else
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(140), ScreenScaler.getX(40), ScreenScaler.getY(40)), unCheckedTexture);
		
		if(MissionControl.missionList[1].isFinished)
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(190), ScreenScaler.getX(40), ScreenScaler.getY(40)), checkedTexture);
		else
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(190), ScreenScaler.getX(40), ScreenScaler.getY(40)), unCheckedTexture);
		
		if(MissionControl.missionList[2].isFinished)
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(240), ScreenScaler.getX(40), ScreenScaler.getY(40)), checkedTexture);
		else
			GUI.DrawTexture(new Rect(ScreenScaler.getX(370), ScreenScaler.getY(240), ScreenScaler.getX(40), ScreenScaler.getY(40)), unCheckedTexture);
		
		GUI.Label(new Rect(ScreenScaler.getX(40), ScreenScaler.getY(150), ScreenScaler.getX(100),  ScreenScaler.getY(50)), 
			MissionControl.GetMissionText(MissionControl.missionList[0].type, MissionControl.missionList[0].val), normalLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(40), ScreenScaler.getY(200), ScreenScaler.getX(100),  ScreenScaler.getY(50)),
			MissionControl.GetMissionText(MissionControl.missionList[1].type, MissionControl.missionList[1].val), normalLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(40), ScreenScaler.getY(250), ScreenScaler.getX(100),  ScreenScaler.getY(50)),
			MissionControl.GetMissionText(MissionControl.missionList[2].type, MissionControl.missionList[2].val), normalLabelStyle);
		
		// Only the font size remains to restore; the text colour was restored after the multiplier
		// label.
		normalLabelStyle.fontSize = existingFontSize;
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155), ScreenScaler.getY(330), ScreenScaler.getX(100),  ScreenScaler.getY(50)) , string.Empty, closeBtnStyle))
		{
			isModalWindowVisible = false;
		}
		
	}
	
	void DoMailWindow(int windowID) 
	{
		

		//background
		GUI.DrawTexture( new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(410),  ScreenScaler.getY(600)), windowBg );
		
		// Content height is 60 design units per request against a 500-unit view, so the list
		// scrolls only from 9 requests (540) upward. For example, 5 requests give 300 and do not
		// scroll.
		scrollPosition = GUI.BeginScrollView (new Rect(ScreenScaler.getX(0), ScreenScaler.getY(10), ScreenScaler.getX(410),  ScreenScaler.getY(500)), scrollPosition,
		 new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(385),  ScreenScaler.getY(60 * GameData.requestList.Count)));
		
		Color existingColor = GUI.color;
		Color existingTextColor = normalLabelStyle.normal.textColor;
		
		for(int i = 0; i < GameData.requestList.Count; i++)
		{
			
			FbRequest request = GameData.requestList[i];
		
			// Requests of type 0 show only a message, in the first row colours; any other type
			// uses the second colours and gets an accept button.
			if(request.requestType == 0)
			{	
				GUI.color = rowColor;
				normalLabelStyle.normal.textColor = rowFontColor;
			}
			else 
			{	
				GUI.color = row2Color;
				normalLabelStyle.normal.textColor = row2FontColor;
			}
			
			// Rows are 60 units apart, starting at y = 10, so row i = 2 starts at 130. GUI.color
			// tints only the background texture and is restored right after.
			GUI.DrawTexture( new Rect(ScreenScaler.getX(0), ScreenScaler.getY(10 + 60 * i), ScreenScaler.getX(390),  ScreenScaler.getY(60)), rowBg );
			GUI.color = existingColor;
			
			normalLabelStyle.fontSize = (int)ScreenScaler.getX(25);
			
			GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(15 + 60 * i), ScreenScaler.getX(0),  ScreenScaler.getY(0)), request.fromName, normalLabelStyle);
			
			normalLabelStyle.fontSize = (int)ScreenScaler.getX(20);

			if(request.requestType == 0)
			{
				GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(40 + 60 * i), ScreenScaler.getX(0),  ScreenScaler.getY(0)), request.message, normalLabelStyle);
			}
			else 
			{
				GUI.Label(new Rect(ScreenScaler.getX(20), ScreenScaler.getY(40 + 60 * i), ScreenScaler.getX(0),  ScreenScaler.getY(0)), request.message, normalLabelStyle);
				
				if(GUI.Button(new Rect(ScreenScaler.getX(290), ScreenScaler.getY(15 + 60 * i), ScreenScaler.getX(90),  ScreenScaler.getY(50)) , string.Empty, acceptBtnStyle))
				{
					//Facebook repsonse
					FacebookHelper.getInstance().sendRequest("Here is a new ticket. Have fun!>0>" 
						+request.characterIndex +">" +request.fromId+">"+request.requestId);
					
				}
				
			}
		}
		
		GUI.EndScrollView();
		normalLabelStyle.normal.textColor = existingTextColor;
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155), ScreenScaler.getY(520), ScreenScaler.getX(100),  ScreenScaler.getY(50)) , string.Empty, closeBtnStyle))
		{
			GameData.isNewRequestsAvailable = false;
			isModalWindowVisible = false;
		}
		
	}
	
	private void quitApplicationAndroid()
    {
		GameData.CallAndroidMethodCurrentActivity("showCloseDialog", string.Empty);
    }

	/// <summary>
	/// Concatenates requestId, requestType and fromId of every request and compares the string's
	/// hash with the one stored in PlayerPrefs; a missing key reads as 0. Any difference flags new
	/// requests, and the new hash is always stored. A match leaves the flag unchanged, because only
	/// the mail window clears it.
	/// </summary>
	void checkIsNewRequests()
	{
		string tempHashCodeString = string.Empty;
		
		for(int i = 0; i < GameData.requestList.Count; i++)
		{
			tempHashCodeString = tempHashCodeString + GameData.requestList[i].requestId + GameData.requestList[i].requestType + GameData.requestList[i].fromId;
		}
		
		int tempHashCode = tempHashCodeString.GetHashCode();
		
		int savedHashCode = PlayerPrefs.GetInt("requestListHashCode");
		
		if(tempHashCode != savedHashCode)
		{
			GameData.isNewRequestsAvailable = true;
		}
		
		PlayerPrefs.SetInt("requestListHashCode", tempHashCode);
		PlayerPrefs.Save();
	}
	
	void checkForSpurise()
	{
		// Random.Range with ints excludes the maximum, so the limit is 3, 4 or 5 and is drawn
		// again on each enable. A RunCount of 4 triggers unless the draw is 5. Triggering resets
		// RunCount and switches to state 10.
		int spuriseRunLimit = Random.Range(3, 6);
		if(GameData.RunCount >= spuriseRunLimit)
		{
			GameData.RunCount = 0;
			GameLogic.CURRENT_GAME_STATE = 10;
		}
	}
}
