/*
 * Runs the character selection screen, where three preview models sit in a row spaced by xOffset.
 * The left and right buttons or a horizontal swipe move currentCharacterIndex between 0 and 2, and
 * xFactor eases toward index times xOffset so the chosen model slides to the centre. Ticket counts
 * fetched through FacebookHelper unlock characters once they reach maxTicketCounts. The buy button
 * spends credit when there is enough and otherwise opens an immediate-mode coin shop window. While
 * that window is shown, Update polls every button without acting on it, and selectBtnOperations
 * refreshes the labels each frame and commits a selection only on a click.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeMenu : BaseMenuControl {
	
	public GameObject backBtn;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject selectBtn;
	public GameObject selectBtnTextObj;
	public GameObject buyBtnContainer;
	public GameObject buyBtn;
	private ButtonClickEvent backEvent;
	private ButtonClickEvent leftEvent;
	private ButtonClickEvent rightEvent;
	private ButtonClickEvent selectBtnEvent;
	private ButtonClickEvent buyEvent;
	public GameObject guiMainCharacterPrefab;
	public GameObject guiGirlCharacterPrefab;
	public GameObject guiFoxCharacterPrefab;
	private GameObject guiMainCharacter;
	private GameObject guiGirlCharacter;
	private GameObject guiFoxCharacter;
	private Vector2 startPos;
	
	/// <summary>
	/// Index of the character being viewed, kept in 0..2. It differs from
	/// GameLogic.CURRENT_CHARACTER, which changes only when Select is clicked on an owned
	/// character.
	/// </summary>
	private int currentCharacterIndex;
	/// <summary>
	/// Eased horizontal offset of the whole row. Each model is placed at its slot position minus
	/// this value.
	/// </summary>
	private float xFactor;

	public GUISkin guiSkin;

	public EasyFontTextMesh creditText;
	public EasyFontTextMesh selectBtnText;
	public EasyFontTextMesh ticketText;
	public EasyFontTextMesh buyPriceText;

	private Color standartColor;
	private Color selectedColor;
	
	/// <summary>
	/// Tickets each character index has collected. Index i unlocks once its count reaches
	/// maxTicketCounts[i].
	/// </summary>
	private int[] ticketCounts;
	private int[] maxTicketCounts;

	public Texture windowBg;
	public Texture rowBg2Texture;
	
	private Rect sellWindowRect;
	
	private bool isShowSell;
	
	private bool isModalWindowVisible;
	
	private float disableWindowTimeCount;
	
	private float disableWindowTimeOut = 0.1f;

	private List<SKU> skuList = new List<SKU> ();

	public GUIStyle priceLabelStyle;
	public GUIStyle buyBtnStyle;
	public GUIStyle closeBtnStyle;

	/// <summary>
	/// Vertical step between shop rows in design units, so row p starts at 85 + 60p. For example,
	/// the third row (p = 2) starts at 205 before scaling.
	/// </summary>
	private float rowHeight2 = 60f;

	void Start () {
		ScreenScaler.init();
		// Passes the text's world x through ScreenScaler.getNormX to fit the current screen,
		// keeping y and z.
		creditText.transform.position = new Vector3( ScreenScaler.getNormX(creditText.transform.position.x),creditText.transform.position.y,creditText.transform.position.z);
		buyPriceText.transform.position = new Vector3( ScreenScaler.getNormX(buyPriceText.transform.position.x),buyPriceText.transform.position.y,buyPriceText.transform.position.z);
		baseStart();
		standartColor = new Color(0.5f,0.5f,0.5f);
		selectedColor = new Color(0.12f,0.32f,0.03f);
		selectBtnEvent = selectBtn.GetComponent<ButtonClickEvent>();
		// The carousel opens on the character that is already selected.
		currentCharacterIndex = GameLogic.CURRENT_CHARACTER;
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
		leftEvent = leftBtn.GetComponent<ButtonClickEvent>();
		rightEvent = rightBtn.GetComponent<ButtonClickEvent>();
		buyEvent = buyBtn.GetComponent<ButtonClickEvent>();
		// Font sizes are scaled by screen width from a design size of 22. priceLabelStyle instead
		// scales its own inspector value.
		guiSkin.button.fontSize = (int)(ScreenScaler.getX(22));
		guiSkin.customStyles[0].fontSize = (int)(ScreenScaler.getX(22));
		priceLabelStyle.fontSize = (int)ScreenScaler.getX(priceLabelStyle.fontSize);
		generateSkus();
	}
	
	/**
	 * generate sku models
	 * */
	private void generateSkus()
	{
		// Cleared first so that calling this again does not duplicate rows. Each SKU holds a coin
		// amount, a price shown with "$", and the store id sent on purchase.
		skuList.Clear();
		skuList.Add(new SKU(5000,1,"tombik_coin_001"));
		skuList.Add(new SKU(12000,2,"tombik_coin_002"));
		skuList.Add(new SKU(20000,3,"tombik_coin_003"));
		skuList.Add(new SKU(50000,5,"tombik_coin_004"));
		skuList.Add(new SKU(120000,10,"tombik_coin_005"));
		skuList.Add(new SKU(200000,15,"tombik_coin_006"));
		skuList.Add(new SKU(500000,25,"tombik_coin_007"));
	}

	void OnEnable () {
		// The shop window rect is rebuilt on every enable so it follows the current scaling.
		sellWindowRect = new Rect(ScreenScaler.getX(35), ScreenScaler.getY(35), ScreenScaler.getX(445), ScreenScaler.getY(600));		
		// Subscribed here and removed in OnDisable, so the handler is attached once per
		// activation.
		FacebookHelper.OnFirstLogin += firstLoginCallback;
		
		ticketCounts = new int[3];
		
		maxTicketCounts = new int[3];
		
		for (int i = 0; i < ticketCounts.Length; i++) {
			ticketCounts[i] = FacebookHelper.getInstance().getTicketCount("0>" + i);
			
			// The threshold equals the index, so character 0 needs 0 tickets, 1 needs 1, and 2
			// needs 2.
			maxTicketCounts[i] = i * 1;
			
			if(ticketCounts[i] >= maxTicketCounts[i])
			{
				// Only indices 1 and 2 have unlock flags here. Reaching the threshold sets the
				// matching isCharacterBuyed flag, which the save below persists.
				switch(i)
				{
				case 1:
					GameData.isCharacterBuyed02=true;
					break;
				case 2:
						GameData.isCharacterBuyed03=true;
					break;
				}
			}
		}
		
		GameData.SaveGameData();
	}
	
	void OnDisable () {
		FacebookHelper.OnFirstLogin -= firstLoginCallback;
	}
	
	/// <summary>
	/// After the first successful Facebook login, sends the same ticket request that "Ask To
	/// Friends" sends for the character being viewed.
	/// </summary>
	public void firstLoginCallback(bool success)
	{
		if(success)
		{
			FacebookHelper.getInstance().sendRequest("Requested a ticket from you!>1>" + currentCharacterIndex + ">null");
		}
	}

	void OnGUI()
	{
		// While the sell window is flagged it is drawn; its close button clears the modal flag, and
		// Update then counts disableWindowTimeCount up and closes the window after disableWindowTimeOut.
		if (isShowSell) {
			sellWindowRect = GUI.Window(0, sellWindowRect, DoSellWindow, string.Empty, new GUIStyle());
		}
	}

	void DoSellWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(ScreenScaler.getX(0),ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(600)), windowBg);
		// The style is shared with the price rows, so the title colour is swapped in and then
		// restored.
		Color prevColor = priceLabelStyle.normal.textColor;
		priceLabelStyle.normal.textColor = new Color(0.5f,0.1f,0.1f,1f);
		GUI.Label(new Rect(ScreenScaler.getX(75), ScreenScaler.getY(30), ScreenScaler.getX(160), ScreenScaler.getY(40)),"Need More Coin?",priceLabelStyle);
		priceLabelStyle.normal.textColor = prevColor;
		for (int p = 0; p < skuList.Count; p++) {
			GUI.DrawTexture(new Rect(ScreenScaler.getX(5), ScreenScaler.getY(85 + (p*rowHeight2)), ScreenScaler.getX(395), ScreenScaler.getY(rowHeight2)), rowBg2Texture);
			// Alignment is switched before each label because one style draws both the
			// left-aligned coin text and the right-aligned price.
			priceLabelStyle.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect(ScreenScaler.getX(25), ScreenScaler.getY(100 + (p*rowHeight2)), ScreenScaler.getX(160), ScreenScaler.getY(40)),skuList[p].creditStr + " Coin    ",priceLabelStyle);
			priceLabelStyle.alignment = TextAnchor.UpperRight;
			GUI.Label(new Rect(ScreenScaler.getX(145), ScreenScaler.getY(100 + (p*rowHeight2)), ScreenScaler.getX(160), ScreenScaler.getY(40)),skuList[p].price + "$",priceLabelStyle);

			// A row's buy button passes that row's store id to the Android "buyCoin" method. No
			// credit is added here.
			if(GUI.Button(new Rect(ScreenScaler.getX(310), ScreenScaler.getY(95 + (p*rowHeight2)), ScreenScaler.getX(80),ScreenScaler.getY(40)), string.Empty,buyBtnStyle))
			{
				GameData.CallAndroidMethodCurrentActivity("buyCoin",skuList[p].skuStr);
			}
		}		
		if (GUI.Button(new Rect(ScreenScaler.getX(155), ScreenScaler.getY(520), ScreenScaler.getX(100), ScreenScaler.getY(50)),string.Empty, closeBtnStyle))
		{
			// Clears only the modal flag. isShowSell stays true until Update's timer closes the
			// window.
			isModalWindowVisible = false;
		}
	}
	
	void Update () {
		baseUpdate();
		creditText.Text = GameData.GetAvailCredit().ToString();
		// Lerp with factor 8 × deltaTime, about 0.133 at 60 fps, covers roughly 13% of the
		// remaining distance each frame. For index 2 the target is 0.7.
		xFactor = Mathf.Lerp(xFactor, currentCharacterIndex * xOffset, 8f * Time.deltaTime);
		if(!isShowSell)
		{
			if(backEvent.getIsClicked())
				GameLogic.CURRENT_GAME_STATE = 4;
			
			if(leftEvent.getIsClicked())
			{
				currentCharacterIndex--;
				if(currentCharacterIndex < 0)
					currentCharacterIndex = 0;
			}
			if(rightEvent.getIsClicked())
			{
				currentCharacterIndex++;
				if(currentCharacterIndex > 2)
					currentCharacterIndex = 2;
			}
			
			// Character 1 costs 5000 and character 2 costs 10000, charged by adding to UsedCredit.
			// Index 0 has no case. For example, with 7000 available, buying character 2 opens the
			// shop instead.
			if(buyEvent.getIsClicked())
			{
				switch(currentCharacterIndex)
				{
				case 1:
					if(GameData.GetAvailCredit() >= 5000)
					{
						GameData.UsedCredit += 5000;
						GameData.isCharacterBuyed02 = true;
						GameData.SaveGameData();
					}else
					{
						isShowSell = true;
						isModalWindowVisible = true;
					}
					break;
				case 2:
					if(GameData.GetAvailCredit() >= 10000)
					{
						GameData.UsedCredit += 10000;
						GameData.isCharacterBuyed03 = true;
						GameData.SaveGameData();
					}else
					{
						isShowSell = true;
						isModalWindowVisible = true;
					}
					break;
				}
			}
			
			// Runs every frame so the labels stay current. The flag is true only on the frame the
			// button reports a click.
			if(selectBtnEvent.getIsClicked())
			{
				selectBtnOperations(true);
			}else
			{
				selectBtnOperations(false);
			}
		}else
		{
			// Polls each button and ignores the result, so presses on the menu behind the shop
			// window have no effect.
			selectBtnEvent.getIsClicked();
			buyEvent.getIsClicked();
			rightEvent.getIsClicked();
			leftEvent.getIsClicked();
			backEvent.getIsClicked();
		}
		
		// Leaving this menu's state destroys the preview models. showCharacters recreates any
		// missing model when the menu is active again.
		if(MenuStateId != GameLogic.CURRENT_GAME_STATE)
		{
			if(guiMainCharacter)
				DestroyObject(guiMainCharacter);
			
			if(guiGirlCharacter)
				DestroyObject(guiGirlCharacter);
			
			if(guiFoxCharacter)
				DestroyObject(guiFoxCharacter);	
		}else
			showCharacters();
		
		if(!isModalWindowVisible)
		{
			disableWindowTimeCount += Time.deltaTime;
			if(disableWindowTimeCount >= disableWindowTimeOut)
			{
				isShowSell = false;
			}
		}else
		{
			disableWindowTimeCount = 0f;
		}
		
		// On Android the Escape key goes to state 4, the same as the back button.
		if(Application.platform == RuntimePlatform.Android)
			if(Input.GetKey(KeyCode.Escape)){
				GameLogic.CURRENT_GAME_STATE = 4;
			}
		// While GameData.isNewRequestsAvailable is set, the counts are re-fetched every frame and
		// the unlock rule from OnEnable is applied, without saving.
		if(GameData.isNewRequestsAvailable)
			for (int i = 0; i < ticketCounts.Length; i++) {
				ticketCounts[i] = FacebookHelper.getInstance().getTicketCount("0>" + i);
				
				if(ticketCounts[i] >= maxTicketCounts[i])
				{
					switch(i)
					{
					case 1:
						GameData.isCharacterBuyed02=true;
						break;
					case 2:
							GameData.isCharacterBuyed03=true;
						break;
					}
				}
			}
	}
	
	private void showCharacters()
	{
		if(!guiMainCharacter)
		{
			// Models are created at x = 0, xOffset and 2 × xOffset at a fixed depth, then rotated
			// 180° about y.
			guiMainCharacter = (GameObject)Instantiate(guiMainCharacterPrefab,new Vector3(0,0,2.459175f),Quaternion.identity);
			guiMainCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiMainCharacter.transform.Rotate(new Vector3(0,180f,0));
		}
		
		if(!guiGirlCharacter)
		{
			guiGirlCharacter = (GameObject)Instantiate(guiGirlCharacterPrefab,new Vector3(0+xOffset,0,2.459175f),Quaternion.identity);
			guiGirlCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiGirlCharacter.transform.Rotate(new Vector3(0,180f,0));
		}
		
		if(!guiFoxCharacter)
		{
			guiFoxCharacter = (GameObject)Instantiate(guiFoxCharacterPrefab,new Vector3(0+xOffset*2,0,2.459175f),Quaternion.identity);
			guiFoxCharacter.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			guiFoxCharacter.transform.Rotate(new Vector3(0,180f,0));
		}
		// A model's scale is 0.75 minus its distance from centre. With xFactor = 0.35 (girl
		// centred), main sits at -0.35 with scale 0.40, the girl at 0 with 0.75, and the fox at
		// 0.35 with 0.40.
		float guiMainCharScaleFactor = Mathf.Abs(0 - xFactor);
		float guiGirlCharScaleFactor = Mathf.Abs(0+xOffset - xFactor);
		float guiFoxCharScaleFactor = Mathf.Abs(0+xOffset*2 - xFactor);
		
		guiMainCharacter.transform.position = new Vector3(0 - xFactor,0,2.459175f);		
		guiMainCharacter.transform.localScale = new Vector3(0.75f-guiMainCharScaleFactor,0.75f-guiMainCharScaleFactor,0.75f-guiMainCharScaleFactor);
		
		guiGirlCharacter.transform.position = new Vector3(0+xOffset - xFactor,0,2.459175f);
		guiGirlCharacter.transform.localScale = new Vector3(0.75f-guiGirlCharScaleFactor,0.75f-guiGirlCharScaleFactor,0.75f-guiGirlCharScaleFactor);
		
		guiFoxCharacter.transform.position = new Vector3(0+xOffset*2 - xFactor,0,2.459175f);
		guiFoxCharacter.transform.localScale = new Vector3(0.75f-guiFoxCharScaleFactor,0.75f-guiFoxCharScaleFactor,0.75f-guiFoxCharScaleFactor);
		
		// Swipes are read only while the models are shown, that is while this menu's state is
		// active.
		swipeCheck();
	}
	
	/// <summary>
	/// True when no swipe is pending. A new touch sets it false, and the first qualifying move sets
	/// it true again, so each touch changes the index at most once.
	/// </summary>
	private bool swipeDone = true;
	private float xOffset = 0.35f;
	private void swipeCheck()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			switch(touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				swipeDone = false;
				break;
			}
			float dif;
			if(!swipeDone)
			{
				dif = (touch.position-startPos).magnitude;
				// The touch must have moved more than 10 pixels, with the horizontal distance
				// larger than the vertical one.
				if(dif > 10)
				{
					if(Mathf.Abs(touch.position.y-startPos.y) < Mathf.Abs(touch.position.x-startPos.x))
					{
						swipeDone = true;
						// Dragging leftward advances to the next character. For example, starting
						// at x = 300 and moving to 280 gives a distance of 20 and dx = -20, so the
						// index rises by one, capped at 2.
						if(touch.position.x-startPos.x < 0)
						{
							currentCharacterIndex++;
							if(currentCharacterIndex > 2)
								currentCharacterIndex = 2;
						}else
						{
							currentCharacterIndex--;
							if(currentCharacterIndex < 0)
								currentCharacterIndex = 0;
						}
					}
				}
			}
		}
	}
	
	private void selectBtnOperations(bool isClicked)
	{
		bool isPlayerHave = false;
		bool isSelected = false;
		int price = 0;
		
		if(currentCharacterIndex == GameLogic.CURRENT_CHARACTER)
			isSelected = true;
		else
			isSelected = false;
		
		
		// Labels and the buy container are touched only while this menu's state is current.
		if(GameLogic.CURRENT_GAME_STATE == MenuStateId)
		{
			if(currentCharacterIndex == 0)
			{
				price = 0;// price for runner 001
				if(GameData.isCharacterBuyed01)
					isPlayerHave = true;
				else
					isPlayerHave=false;
			}
			if(currentCharacterIndex == 1)
			{
				price = 5000;// price for runner 002
				if(GameData.isCharacterBuyed02)
					isPlayerHave = true;
				else
					isPlayerHave =false;
			}
			if(currentCharacterIndex == 2)
			{
				price = 10000;// price for runner 003
				if(GameData.isCharacterBuyed03)
					isPlayerHave = true;
				else
					isPlayerHave = false;
			}
			
			
			if(isPlayerHave)
			{
				ticketText.Text = string.Empty;
				buyBtnContainer.SetActive(false);
			}else
			{
				// Shows the tickets still missing as max minus count. Index 2 with one ticket
				// shows "1 tickets required to unlock!".
				ticketText.Text = (maxTicketCounts[currentCharacterIndex]-ticketCounts[currentCharacterIndex]) + " tickets required to unlock!";
				buyBtnContainer.SetActive(true);
				buyPriceText.Text = price.ToString();
			}
			
			// The selected character shows "Selected" on the green colour. Any other character
			// uses the grey colour, showing "Select" if owned or "Ask To Friends" if not.
			if(isSelected)
			{
				selectBtnText.Text = "Selected";
				selectBtnEvent.buttonBaseColor = selectedColor;
			}
			else
			{
				selectBtnEvent.buttonBaseColor = standartColor;
				
				if(isPlayerHave)	
				{
					selectBtnText.Text = "Select";
					
					if(isClicked)
					{
						// The choice is written to GameLogic and to the saved GameData, then
						// reported through trackEvent.
						GameLogic.CURRENT_CHARACTER = currentCharacterIndex;
						GameData.SelectedGameCharacter = GameLogic.CURRENT_CHARACTER;
						GameData.SaveGameData();
						GameData.trackEvent("runners", "select", GameData.SelectedGameCharacter + ". Runner",1);
					}
				}
				else
				{
					selectBtnText.Text = "Ask To Friends";
					
					if(isClicked)
					{
						// With Facebook enabled the ticket request is sent directly. Otherwise
						// FacebookHelper is initialised with "meGuiElements", and OnFirstLogin
						// later sends the request.
						if(GameData.isFacebookEnabled){
							FacebookHelper.getInstance().sendRequest("Requested a ticket from you!>1>" + currentCharacterIndex + ">null");
						}
						else
							FacebookHelper.getInstance().Init("meGuiElements");
					}
				}
			}
		}
	}
	
	private class SKU
	{
		public int credit;
		public int price;
		public string creditStr;
		public string skuStr;
		
		public SKU(int credit,int price,string skuStr)
		{
			this.credit = credit;
			this.price = price;			
			// The "{0:0,0}" format adds group separators, so 120000 becomes "120,000" when the
			// current culture uses commas.
			this.creditStr = System.String.Format("{0:0,0}",credit);
			this.skuStr =skuStr;
		}
	}
}
