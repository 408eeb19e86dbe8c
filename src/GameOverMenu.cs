/*
 * Drives the game-over screen. On enable it counts ad requests, arms the best-score post and shows
 * or hides the share button. Each frame it counts the displayed score up toward the run's final
 * score, handles the three menu buttons and keeps a character model alive only while this menu's
 * state is current. While CURRENT_GAME_STATE is 3, OnGUI draws either the Facebook friend
 * leaderboard or a connect button, plus any open dialog. The dialog flags are set by the login
 * callback or, for the two static ones, by other classes, and OnDisable clears them all so none
 * survives into the next showing.
 */
using System;
using UnityEngine;

public class GameOverMenu : BaseMenuControl {
	private ButtonClickEvent mainEvent;
	private ButtonClickEvent playEvent;
	private ButtonClickEvent shareEvent;
	
	//tombik butonlar
	public GameObject mainBtn;
	public GameObject playBtn;
	public GameObject shareBtn;
	//tombik butonlar

	public GameObject guiMainCharacter;
	public GameObject guiGirlCharacter;
	public GameObject guiFoxCharacter;
	//current character
	private GameObject currentCharacter;
	
	//text fields
	public EasyFontTextMesh scoreText;
	public EasyFontTextMesh scoreTitleText;
	public EasyFontTextMesh earnedText;
	public EasyFontTextMesh bestTitleText;
	public EasyFontTextMesh bestText;
	public EasyFontTextMesh multiTitleText;
	public EasyFontTextMesh multiText;
	
	/// <summary>
	/// Score shown on screen, counted up toward the final score and reset to 0 on each enable.
	/// </summary>
	private int scoreVal;
	/// <summary>
	/// Seconds accumulated since the last count-up step; a step happens once this passes 0.05.
	/// </summary>
	private float scoreDelay;
	
	private CameraControl cameraScript;

	//styles
	public GUIStyle rowLabelStyle;
	public GUIStyle connFaceBtnStyle;
	public GUIStyle closeBtnStyle;
	public GUIStyle recommendFbBtnStyle;
	public GUIStyle dialogLabelStyle;
	public GUIStyle shareBtnStyle;
	//styles
	
	//scroll
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Scroll speed in pixels per frame, set from touch drag and decayed toward zero in Update.
	/// </summary>
	private float velocity = 0f;
	
	//images
	public Texture rowBg;
	public Texture windowBg;
	public Texture creditLogo;
	public Texture picBg;
	//images
	
	private bool isNeedFacebookUpdate;
	
	//dialog window
	private Rect dialogWindowRect;
	private bool isShowJoinFacebookWindow;
	public static bool isShowRecommendFacebookWindow = false;
	public static bool isBeatFriendFacebookWindow = false;
	
	/// <summary>
	/// True from pressing the connect button until firstLoginCallback runs; while set, a wait label
	/// replaces the button.
	/// </summary>
	private bool showPleaseWait = false;

	// Use this for initialization
	private void Start () {
		// Layout runs first and initialises ScreenScaler itself, so the coefficients are valid
		// here whether or not ScreenScaler's Awake has already run.
		elementOriantation();
		
		baseStart();
		mainEvent = mainBtn.GetComponent<ButtonClickEvent>();
		playEvent = playBtn.GetComponent<ButtonClickEvent>();
		shareEvent = shareBtn.GetComponent<ButtonClickEvent>();
		scoreVal = 0;
		cameraScript = GameObject.Find("Main Camera").GetComponent<CameraControl>();
	}
	
	/// <summary>
	/// Converts reference-layout values to screen pixels: each text's x is multiplied by getNormX
	/// while y and z are kept, and the row font size is multiplied by the x coefficient. These
	/// scale the current values in place, so a second call would scale them again; it is called
	/// only from Start. On a 960-pixel-wide screen xCoef is 2, so a 20-point row font becomes 40.
	/// </summary>
	private void elementOriantation() {
		ScreenScaler.init();
		
		// Dialog rectangle in the 480x800 reference layout; on a 960x1600 screen it becomes x 70,
		// y 550, sized 890 by 600.
		dialogWindowRect = new Rect( ScreenScaler.getX(35), ScreenScaler.getY(275), ScreenScaler.getX(445), ScreenScaler.getY(300) );
		
		scoreTitleText.transform.position = new Vector3(ScreenScaler.getNormX(scoreTitleText.transform.position.x), scoreTitleText.transform.position.y , scoreTitleText.transform.position.z);
		scoreText.transform.position = new Vector3(ScreenScaler.getNormX(scoreText.transform.position.x), scoreText.transform.position.y , scoreText.transform.position.z);
		earnedText.transform.position = new Vector3(ScreenScaler.getNormX(earnedText.transform.position.x), earnedText.transform.position.y , earnedText.transform.position.z);
		bestTitleText.transform.position = new Vector3(ScreenScaler.getNormX(bestTitleText.transform.position.x), bestTitleText.transform.position.y , bestTitleText.transform.position.z);
		bestText.transform.position = new Vector3(ScreenScaler.getNormX(bestText.transform.position.x), bestText.transform.position.y , bestText.transform.position.z);
		multiTitleText.transform.position = new Vector3(ScreenScaler.getNormX(multiTitleText.transform.position.x), multiTitleText.transform.position.y , multiTitleText.transform.position.z);
		multiText.transform.position = new Vector3(ScreenScaler.getNormX(multiText.transform.position.x), multiText.transform.position.y , multiText.transform.position.z);
		
		rowLabelStyle.fontSize = (int)ScreenScaler.getX(rowLabelStyle.fontSize);
	}
	
	private void OnEnable() {
		// Subscribed here and removed in OnDisable, so the callback is only live while the menu is
		// shown.
		FacebookHelper.OnFirstLogin += firstLoginCallback;
		
		scoreVal = 0;
		// adCnt is tested before it is incremented, so the ad call fires on the 1st, 4th, 7th
		// enable (adCnt 0, 3, 6).
		if(adCnt % 3 == 0)
			GameData.CallAndroidMethodCurrentActivity("showAd", string.Empty);
		adCnt++;
		
		// Only arms the flag; Update decides whether to actually post.
		if(GameLogic.isBestScore || GameData.isFacebookEnabled)
			isNeedFacebookUpdate = true;
		
		if (GameLogic.isBestScore && GameData.isFacebookEnabled)
			shareBtn.SetActive(true);
		else
			shareBtn.SetActive(false);
	}
	
	private void OnDisable() {
		FacebookHelper.OnFirstLogin -= firstLoginCallback;
		isShowJoinFacebookWindow = false;
		isShowRecommendFacebookWindow = false;
		isBeatFriendFacebookWindow = false;
	}
	
	/// <summary>
	/// Ends the wait state whatever the outcome, which brings the connect button back on failure;
	/// only a successful login opens the join dialog.
	/// </summary>
	public void firstLoginCallback(bool success) {
		showPleaseWait = false;
		if(success)
			isShowJoinFacebookWindow = true;
	}
	
	/// <summary>
	/// Static, so the count runs across every instance for the whole session.
	/// </summary>
	private static int adCnt = 0;
	
	// Update is called once per frame
	private void Update () {
		
		baseUpdate();
		
		scoreTitleText.Text = "SCORE";
		bestTitleText.Text = "best";
		multiTitleText.Text = "X";
		
		bestText.Text = "" + GameData.BestScore;
		multiText.Text = string.Format("{0:0.0}", GameData.ScoreMultiplier);
		
		// Hides the share button as soon as the state is no longer 3, overriding what OnEnable
		// chose.
		if( GameLogic.CURRENT_GAME_STATE != 3 ) {
			shareBtn.SetActive(false);
		}
		
		
		if(isNeedFacebookUpdate) {
			isNeedFacebookUpdate = false;
			// Posts only when both conditions hold, and clears isBestScore so the same best score
			// is not posted again on the next showing.
			if(GameData.isFacebookEnabled && GameLogic.isBestScore) {
				GameLogic.isBestScore = false;
				//post the score to Facebook
				FacebookHelper.getInstance().postScoreToFacebook(GameData.BestScore);
			}
		}
		
		
		// Every 0.05 s the shown score steps toward finishVal by 250, 50, 5 or 1, each step
		// smaller than the remaining gap so it never overshoots. For distance 1200 and multiplier
		// 1.5, finishVal is 1800: four 250 steps reach 1000, fourteen 50 steps reach 1700,
		// eighteen 5 steps reach 1790, then ten 1 steps reach 1800, with a coin sound on every
		// step.
		scoreDelay += Time.deltaTime;
		int finishVal = (int) (GameLogic.currentDistance*GameData.ScoreMultiplier);
		if(scoreDelay > 0.05f  && scoreVal < finishVal ) {
			scoreDelay = 0;
			if(finishVal-scoreVal  > 1000) {
				scoreVal += 250;
			} else if(finishVal-scoreVal  > 100) {
				scoreVal += 50;
			} else if(finishVal-scoreVal  > 10) {
				scoreVal += 5;
			} else {
				++scoreVal;
			}
			cameraScript.playSoundEffect(CameraControl.SOUND_EFFECT_COLLECTCOIN);
		}
		scoreText.Text = "" + scoreVal;
		
		earnedText.Text = "" + GameLogic.currentCredit;
		
		// Checked in priority order, so at most one button acts per frame; main sets state 4 and
		// play sets state 0, and both clear the run through resetCharacter.
		if (mainEvent.getIsClicked() ) {
			GameLogic.CURRENT_GAME_STATE = 4;
			
			resetCharacter();
			
		} else if (playEvent.getIsClicked() ) {
			GameLogic.CURRENT_GAME_STATE = 0;
			
			resetCharacter();

		} else if (shareEvent.getIsClicked() ) {
			FacebookHelper.getInstance().shareScoreOnFacebook();
		}

		//show current character
		if(MenuStateId != GameLogic.CURRENT_GAME_STATE) {
			if(currentCharacter)
				Destroy(currentCharacter);
		} else {
			if(!currentCharacter)
				showCharacter();
		}
		
		// A touch drag sets the velocity directly, scaled by getY(2); otherwise it decays by
		// 5*deltaTime of itself per frame, about 8% per frame at 60 fps, so a flick coasts to a
		// stop.
		float velocityFaktor = ScreenScaler.getY(2);
		
		velocity = Mathf.Lerp(velocity, 0, 5 * Time.deltaTime);
		
		if (Input.touchCount > 0) {
			if(Input.GetTouch(0).deltaPosition.y != 0)
				velocity = (Input.GetTouch(0).deltaPosition.y)*velocityFaktor;
		}
		scrollPosition.y += velocity;
		
		// On Android the back key acts like the main button.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			GameLogic.CURRENT_GAME_STATE = 4;
			
			resetCharacter();
		}
	}
	
	/// <summary>
	/// Zeroing the distance also makes finishVal 0, which stops the score count-up; the player
	/// controller is reset only when the tagged object has one.
	/// </summary>
	public void resetCharacter() {
		TombikController tombikController = GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>();
		
		GameLogic.currentCredit = 0;
		GameLogic.currentDistance = 0;
		
		if(tombikController)
			tombikController.resetCharacter();
		
	}
	
	/// <summary>
	/// Each case places the model at the same point, scales it to 0.75 and turns it 180 degrees
	/// about Y. A CURRENT_CHARACTER outside 0 to 2 creates nothing, which leaves currentCharacter
	/// empty, so Update calls this again every frame.
	/// </summary>
	private void showCharacter() {
		switch(GameLogic.CURRENT_CHARACTER) {
		case 0:
			currentCharacter = (GameObject)Instantiate(guiMainCharacter, new Vector3(-0.3690006f, 0.05f, 2.459175f), Quaternion.identity);
			currentCharacter.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
			break;
		case 1:
			currentCharacter = (GameObject)Instantiate(guiGirlCharacter, new Vector3(-0.3690006f, 0.05f, 2.459175f), Quaternion.identity);
			currentCharacter.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
			break;
		case 2:
			currentCharacter = (GameObject)Instantiate(guiFoxCharacter, new Vector3(-0.3690006f, 0.05f, 2.459175f), Quaternion.identity);
			currentCharacter.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			currentCharacter.transform.Rotate(new Vector3(0, 180, 0));
			break;
		}
	}
	
	/// <summary>
	/// Drawn only in state 3; every dialog reuses dialogWindowRect, and each window function clears
	/// its own flag when closed.
	/// </summary>
	private void OnGUI() {
		if( GameLogic.CURRENT_GAME_STATE == 3 ) {
			
			if(GameData.isFacebookEnabled) {
				showFriendList();
			} else {
				showConnFacebookBtn();
			}
			
			//dialogs
			if (isShowJoinFacebookWindow) {
				dialogWindowRect = GUI.Window (0, dialogWindowRect, DoJoinFacebookWindow, "", new GUIStyle());
			}
			
			if (isShowRecommendFacebookWindow) {
				dialogWindowRect = GUI.Window (0, dialogWindowRect, DoRecommendFacebookWindow, "", new GUIStyle());
			}
			
			if (isBeatFriendFacebookWindow) {
				dialogWindowRect = GUI.Window (0, dialogWindowRect, DoBeatFriendFacebookWindow, "", new GUIStyle());
			}
			//dialogs
		}
	}
	
	/// <summary>
	/// Pressing the button starts FacebookHelper with this GUI object's name and switches to a
	/// Please Wait label until firstLoginCallback clears showPleaseWait.
	/// </summary>
	private void showConnFacebookBtn() {
		if(!showPleaseWait) {
			if(GUI.Button(new Rect(ScreenScaler.getX(30),ScreenScaler.getY(460), ScreenScaler.getX(430), ScreenScaler.getY(120)), "", connFaceBtnStyle)) {
				FacebookHelper.getInstance().Init("gameOverMenuGuiElements");
				showPleaseWait = true;
			}
		} else {
			GUI.Label(new Rect(ScreenScaler.getX(180),ScreenScaler.getY(400), ScreenScaler.getX(0), ScreenScaler.getY(0)), "Please Wait", rowLabelStyle);
		}
	}
	
	/// <summary>
	/// When the recommend button is shown it fills the 60 reference pixels at y 400, so the list
	/// starts at 460 and is 200 tall; otherwise the list starts at 400 and is 260 tall, and in both
	/// cases it ends at 660.
	/// </summary>
	private void showFriendList() {
		float offset = 0;
		float offset2 = 60;
		if(!GameData.isFacebookRecommend) {
			offset = 60;
			offset2 = 0;
			if(GUI.Button(new Rect(ScreenScaler.getX(10),ScreenScaler.getY(400), ScreenScaler.getX(450), ScreenScaler.getY(60)), "", recommendFbBtnStyle)) {
				FacebookHelper.getInstance().recommendFacebook();
			}
		}
		
		// Content height is rows*50 reference pixels; 8 friends give 400, which scrolls inside the
		// 200 or 260 viewport.
		int rows = GameData.friendList.Count;
		float rowSpace = 50;
		float firstRowOffset = 25;
		scrollPosition = GUI.BeginScrollView (new Rect(ScreenScaler.getX(10),ScreenScaler.getY(400+offset), ScreenScaler.getX(470), ScreenScaler.getY(200+offset2)), scrollPosition, new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(440), ScreenScaler.getY(rows*rowSpace)));
		
		for(int i=0; i<rows; ++i) {
			// Only even rows get a background, which stripes the list.
			if(i%2 == 0) {
				GUI.DrawTexture(new Rect(ScreenScaler.getX(0),ScreenScaler.getY(i*rowSpace),ScreenScaler.getX(450),ScreenScaler.getY(rowSpace)), rowBg);
			}
			
			// Once a picture download completes, its texture is copied and saved under the
			// friend's id; the texture is then non-null, so this does not repeat on later frames.
			if(GameData.friendList[i].picWWW.isDone && GameData.friendList[i].picTexture == null) {
				GameData.friendList[i].picTexture = GameData.friendList[i].picWWW.texture;
				
				FbFriend.saveTextureToDisk((Texture2D)GameData.friendList[i].picTexture, GameData.friendList[i].id);
			}
			if(GameData.friendList[i].picTexture != null) {
				GUI.DrawTexture(new Rect(ScreenScaler.getX(30),ScreenScaler.getY(i*rowSpace+3),ScreenScaler.getX(44),ScreenScaler.getY(44)), picBg);
				GUI.DrawTexture(new Rect(ScreenScaler.getX(34),ScreenScaler.getY(i*rowSpace+7),ScreenScaler.getX(36),ScreenScaler.getY(36)), GameData.friendList[i].picTexture);
			}
			
			rowLabelStyle.alignment = TextAnchor.MiddleLeft;
			// rowLabelStyle is shared by every row and by the wait label, so its colour is saved
			// and restored for each row; only the row whose id equals GameData.meId is tinted.
			Color backup = rowLabelStyle.normal.textColor;
			if(GameData.friendList[i].id.Equals(GameData.meId))
				rowLabelStyle.normal.textColor = new Color(0f, 0.49f, 0.58f, 1f);
			
			GUI.Label(new Rect(ScreenScaler.getX(10),ScreenScaler.getY(i*rowSpace+firstRowOffset), ScreenScaler.getX(0), ScreenScaler.getY(0)), "" + (i+1), rowLabelStyle);
			GUI.Label(new Rect(ScreenScaler.getX(90),ScreenScaler.getY(i*rowSpace+firstRowOffset), ScreenScaler.getX(0), ScreenScaler.getY(0)), GameData.friendList[i].name, rowLabelStyle);
			
			// The score is right-aligned against x 440, while the rank and name use left
			// alignment.
			rowLabelStyle.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(ScreenScaler.getX(440),ScreenScaler.getY(i*rowSpace+firstRowOffset), ScreenScaler.getX(0), ScreenScaler.getY(0)), GameData.friendList[i].score, rowLabelStyle);
			
			rowLabelStyle.normal.textColor = backup;
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Window contents use coordinates relative to the dialog rectangle. dialogLabelStyle is
	/// resized before each group of labels because the same style is reused at 50 and then at 30.
	/// </summary>
	void DoJoinFacebookWindow (int windowID) {
		GUI.DrawTexture (new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(50);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(50), ScreenScaler.getX(100), ScreenScaler.getY(50)), "Congratulations!", dialogLabelStyle);
		
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(30);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(110), ScreenScaler.getX(100), ScreenScaler.getY(50)), "You joined to Facebook", dialogLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(150), ScreenScaler.getX(100), ScreenScaler.getY(50)), "and earned 5000", dialogLabelStyle);
		GUI.DrawTexture (new Rect(ScreenScaler.getX(310), ScreenScaler.getY(162), ScreenScaler.getX(22), ScreenScaler.getY(22)), creditLogo);
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155),ScreenScaler.getY(220), ScreenScaler.getX(100), ScreenScaler.getY(50)), "", closeBtnStyle)) {
			isShowJoinFacebookWindow = false;
		}
	}
	
	/// <summary>
	/// Same layout as the join dialog with different text; closing clears the static recommend
	/// flag.
	/// </summary>
	void DoRecommendFacebookWindow (int windowID) {
		GUI.DrawTexture (new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(50);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(50), ScreenScaler.getX(100), ScreenScaler.getY(50)), "Congratulations!", dialogLabelStyle);
		
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(30);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(110), ScreenScaler.getX(100), ScreenScaler.getY(50)), "You recommended Tombik", dialogLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(150), ScreenScaler.getX(100), ScreenScaler.getY(50)), "and earned 5000", dialogLabelStyle);
		GUI.DrawTexture (new Rect(ScreenScaler.getX(310), ScreenScaler.getY(162), ScreenScaler.getX(22), ScreenScaler.getY(22)), creditLogo);
		
		if(GUI.Button(new Rect(ScreenScaler.getX(155),ScreenScaler.getY(220), ScreenScaler.getX(100), ScreenScaler.getY(50)), "", closeBtnStyle)) {
			isShowRecommendFacebookWindow = false;
		}
	}
	
	/// <summary>
	/// Lines sit higher than in the other dialogs to fit the friend's name and the share question,
	/// and two buttons replace the single close button.
	/// </summary>
	void DoBeatFriendFacebookWindow (int windowID) {
		GUI.DrawTexture (new Rect(ScreenScaler.getX(0), ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(300)), windowBg);
		
		dialogLabelStyle.alignment = TextAnchor.MiddleCenter;
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(50);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(20), ScreenScaler.getX(100), ScreenScaler.getY(50)), "Congratulations!", dialogLabelStyle);
		
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(30);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(80), ScreenScaler.getX(100), ScreenScaler.getY(50)), "You passed", dialogLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(110), ScreenScaler.getX(100), ScreenScaler.getY(50)), (GameData.beatedFriendName +  "'s"), dialogLabelStyle);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(140), ScreenScaler.getX(100), ScreenScaler.getY(50)), "score", dialogLabelStyle);
		
		dialogLabelStyle.fontSize = (int)ScreenScaler.getX(20);
		GUI.Label(new Rect(ScreenScaler.getX(150),ScreenScaler.getY(170), ScreenScaler.getX(100), ScreenScaler.getY(50)), "Would you like to share on Facebook?", dialogLabelStyle);
		
		// The dialog flag is cleared before the share call starts, so the dialog closes whatever
		// the share does.
		if(GUI.Button(new Rect(ScreenScaler.getX(90),ScreenScaler.getY(220), ScreenScaler.getX(100), ScreenScaler.getY(50)), "", shareBtnStyle)) {
			isBeatFriendFacebookWindow = false;
			FacebookHelper.getInstance().shareBeatedScoreOnFacebook();
		}
		if(GUI.Button(new Rect(ScreenScaler.getX(210),ScreenScaler.getY(220), ScreenScaler.getX(100), ScreenScaler.getY(50)), "", closeBtnStyle)) {
			isBeatFriendFacebookWindow = false;
		}
	}
}
