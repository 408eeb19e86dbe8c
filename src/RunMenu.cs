/*
 * Runs the in-run HUD, showing credit, distance, lives and storm counts every frame. The pause
 * button, the Android Escape key and the application losing focus each switch the game state to 7.
 * The head-start button appears only while head starts remain, help is finished and no head start,
 * storm or zipzip is active.
 */
using UnityEngine;

public class RunMenu : BaseMenuControl {
	
	public GameObject pauseBtn;
	public GameObject headStartBtn;
	public GameObject headStartContainer;
	private ButtonClickEvent pauseEvent;
	private ButtonClickEvent headStartEvent;
	
	public EasyFontTextMesh creditText;
	public EasyFontTextMesh distanceText;
	public EasyFontTextMesh healthText;
	public EasyFontTextMesh stormText;

	public GameObject eaglePrefab;
	
	public static bool isFromPause = false;
	
	private float headStartShowingDelay;
	private bool disableHeadStartBtn;

	// Use this for initialization
	void Start () {
		ScreenScaler.init();
		distanceText.transform.position = new Vector3( ScreenScaler.getNormX(distanceText.transform.position.x),distanceText.transform.position.y,distanceText.transform.position.z);
		creditText.transform.position = new Vector3( ScreenScaler.getNormX(creditText.transform.position.x),creditText.transform.position.y,creditText.transform.position.z);
		stormText.transform.position = new Vector3( ScreenScaler.getNormX(stormText.transform.position.x),stormText.transform.position.y,stormText.transform.position.z);
		baseStart();
		pauseEvent = pauseBtn.GetComponent<ButtonClickEvent>();
		headStartEvent = headStartBtn.GetComponent<ButtonClickEvent>();
	}

	void OnEnable () {
		if(isFromPause)
		{
		}else
		{
		}
		
		// Reset on every enable, so a true value set by PauseMenu on resume lasts for one
		// activation only.
		isFromPause = false;
	}
	
	// Update is called once per frame
	void Update () {
		baseUpdate();
		
		if(!(GameData.HeadStartCount <= 0) && !TombikController.isHeadStart && GameData.isHelpFinished && !TombikController.isStorm && !TombikController.isZipzip)
		{
			headStartContainer.SetActive(true);
		}else
		{
			headStartContainer.SetActive(false);
		}
		
		creditText.Text = GameLogic.currentCredit.ToString();
		distanceText.Text = GameLogic.currentDistance.ToString();
		healthText.Text = GameData.LifeCount.ToString();
		stormText.Text = GameData.StormCount.ToString();
		
		if(pauseEvent.getIsClicked())
			GameLogic.CURRENT_GAME_STATE = 7;
		
		if(Application.platform == RuntimePlatform.Android)
			if(Input.GetKey(KeyCode.Escape)){
				GameLogic.CURRENT_GAME_STATE = 7;
			}
		
		if(headStartEvent.getIsClicked())
		{
				// A head start is spent and an eagle spawned at y = 10 only if no object tagged
				// "eagle" exists. The container is hidden either way.
				if(!GameObject.FindGameObjectWithTag("eagle"))
				{
					GameData.HeadStartCount--;
					GameData.SaveGameData();
					EagleController.EAGLE_CURRENT_STATE = (int)EagleController.eagleState.EAGLE_ST_START;
					Instantiate(eaglePrefab,new Vector3(0f,10f ,0f),Quaternion.identity);
				}
			headStartShowingDelay = 0;
			headStartContainer.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called by Unity when the application pauses or resumes. Pausing switches to the pause state,
	/// and resuming does nothing here.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			GameLogic.CURRENT_GAME_STATE = 7;
		}else
		{
		}
	}
}
