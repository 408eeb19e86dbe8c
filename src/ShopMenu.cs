using UnityEngine;

/// <summary>
/// Shop: head starts, lives, storms and the five power-up upgrades, one row each, bought with
/// coins when the available coins cover the price.
/// </summary>
public class ShopMenu : BaseMenuControl {

	public GameObject backBtn;
	private ButtonClickEvent backEvent;

	public EasyFontTextMesh creditText;

	public Texture windowBg;
	public Texture rowBg2Texture;

	public GUIStyle priceLabelStyle;
	public GUIStyle buyBtnStyle;

	private Rect shopWindowRect;

	private float rowHeight2 = 60f;

	private int headStartPrice = 1000;
	private int lifePrice = 2000;
	private int stormPrice = 1500;
	// An upgrade level costs 2000 times the level it reaches, up to maxUpdateLevel.
	private int updatePrice = 2000;
	private int maxUpdateLevel = 5;

	void Start () {
		ScreenScaler.init();
		shopWindowRect = new Rect(ScreenScaler.getX(35), ScreenScaler.getY(80), ScreenScaler.getX(445), ScreenScaler.getY(600));
		baseStart();
		backEvent = backBtn.GetComponent<ButtonClickEvent>();
	}

	void Update () {
		baseUpdate();
		creditText.Text = GameData.GetAvailCredit().ToString();

		// The click is read every frame so one made while sliding out is not kept for later.
		if(backEvent.getIsClicked() && GameLogic.CURRENT_GAME_STATE == MenuStateId)
			GameLogic.CURRENT_GAME_STATE = 4;

		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && GameLogic.CURRENT_GAME_STATE == MenuStateId)
			GameLogic.CURRENT_GAME_STATE = 4;
	}

	void OnGUI()
	{
		if(GameLogic.CURRENT_GAME_STATE == MenuStateId)
			shopWindowRect = GUI.Window(0, shopWindowRect, DoShopWindow, string.Empty, new GUIStyle());
	}

	/// <summary>
	/// Rows are rowHeight2 (60) units apart from y=85, like the coin-pack list of MeMenu.
	/// </summary>
	void DoShopWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(ScreenScaler.getX(0),ScreenScaler.getY(0), ScreenScaler.getX(410), ScreenScaler.getY(600)), windowBg);
		Color prevColor = priceLabelStyle.normal.textColor;
		priceLabelStyle.normal.textColor = new Color(0.5f,0.1f,0.1f,1f);
		priceLabelStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(new Rect(ScreenScaler.getX(75), ScreenScaler.getY(30), ScreenScaler.getX(160), ScreenScaler.getY(40)),"Power Ups",priceLabelStyle);
		priceLabelStyle.normal.textColor = prevColor;

		if(drawRow(0, "Head Start (" + GameData.HeadStartCount + ")", headStartPrice) && spend(headStartPrice))
		{
			GameData.HeadStartCount++;
			GameData.SaveGameData();
		}
		if(drawRow(1, "Life (" + GameData.LifeCount + ")", lifePrice) && spend(lifePrice))
		{
			GameData.LifeCount++;
			GameData.SaveGameData();
		}
		if(drawRow(2, "Storm (" + GameData.StormCount + ")", stormPrice) && spend(stormPrice))
		{
			GameData.StormCount++;
			GameData.SaveGameData();
		}
		if(drawUpdateRow(3, "Head Start Time", GameData.UpdateValHeadStart))
		{
			GameData.UpdateValHeadStart++;
			GameData.SaveGameData();
		}
		if(drawUpdateRow(4, "Zipzip Time", GameData.UpdateValZipzip))
		{
			GameData.UpdateValZipzip++;
			GameData.SaveGameData();
		}
		if(drawUpdateRow(5, "X2 Time", GameData.UpdateValX2))
		{
			GameData.UpdateValX2++;
			GameData.SaveGameData();
		}
		if(drawUpdateRow(6, "Magnet Time", GameData.UpdateValMagnet))
		{
			GameData.UpdateValMagnet++;
			GameData.SaveGameData();
		}
		if(drawUpdateRow(7, "Storm Time", GameData.UpdateValStorm))
		{
			GameData.UpdateValStorm++;
			GameData.SaveGameData();
		}
	}

	/// <summary>
	/// An upgrade row; at the top level it shows "Max" and has no buy button. True when a level was
	/// bought and paid.
	/// </summary>
	private bool drawUpdateRow(int p, string name, float updateVal)
	{
		int level = (int)updateVal;
		if(level >= maxUpdateLevel)
		{
			drawRowLabels(p, name + " (Lv " + level + ")", "Max");
			return false;
		}
		int price = updatePrice * (level + 1);
		return drawRow(p, name + " (Lv " + level + ")", price) && spend(price);
	}

	/// <summary>
	/// Draws row p with its name, price and buy button; true when the button was pressed.
	/// </summary>
	private bool drawRow(int p, string name, int price)
	{
		drawRowLabels(p, name, System.String.Format("{0:0,0}", price));
		return GUI.Button(new Rect(ScreenScaler.getX(310), ScreenScaler.getY(95 + (p*rowHeight2)), ScreenScaler.getX(80),ScreenScaler.getY(40)), string.Empty,buyBtnStyle);
	}

	private void drawRowLabels(int p, string name, string price)
	{
		GUI.DrawTexture(new Rect(ScreenScaler.getX(5), ScreenScaler.getY(85 + (p*rowHeight2)), ScreenScaler.getX(395), ScreenScaler.getY(rowHeight2)), rowBg2Texture);
		priceLabelStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(new Rect(ScreenScaler.getX(25), ScreenScaler.getY(100 + (p*rowHeight2)), ScreenScaler.getX(160), ScreenScaler.getY(40)),name,priceLabelStyle);
		priceLabelStyle.alignment = TextAnchor.UpperRight;
		GUI.Label(new Rect(ScreenScaler.getX(145), ScreenScaler.getY(100 + (p*rowHeight2)), ScreenScaler.getX(160), ScreenScaler.getY(40)),price,priceLabelStyle);
	}

	/// <summary>
	/// Pays the price with coins when the available coins cover it; otherwise nothing changes.
	/// </summary>
	private bool spend(int price)
	{
		if(GameData.GetAvailCredit() < price)
			return false;
		GameData.UsedCredit += price;
		return true;
	}
}
