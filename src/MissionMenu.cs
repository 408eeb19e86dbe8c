/*
 * Shows the all-missions-completed screen with the current score multiplier while bonusBg turns
 * slowly. The back button switches the game state to 3. The surprise sound plays once after each
 * enable, because OnEnable re-arms playSound.
 */
using UnityEngine;

public class MissionMenu : BaseMenuControl {

	public GameObject backBtn;
	private ButtonClickEvent backEvent;
	public GameObject bonusBg;
	public EasyFontTextMesh title1;
	public EasyFontTextMesh title2;
	public EasyFontTextMesh title3;
	public EasyFontTextMesh title4;

	public EasyFontTextMesh valueText;

	private bool playSound = true;
	
	// Use this for initialization
	void Start () {
		baseStart();
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
	}

	void OnEnable () {
		playSound = true;
	}


	// Update is called once per frame
	void Update () {
		title1.Text = "ALL MISSIONS";
		title2.Text = "COMPLETED";
		title3.Text = "EARNED";
		title4.Text = "SCORE MULTIPLIER";
		valueText.Text = "x" + GameData.ScoreMultiplier;
		baseUpdate();
		// Turns the background by -1 × deltaTime about its local forward axis each frame.
		bonusBg.transform.RotateAroundLocal(Vector3.forward, -1f*Time.deltaTime );
		if(backEvent.getIsClicked())
			GameLogic.CURRENT_GAME_STATE = 3;
		if(playSound){
			playSound = false;
			GameObject.Find("Main Camera").GetComponent<CameraControl>().playSoundEffect(CameraControl.SOUND_EFFECT_SUPRISE);
		}
	}
}
