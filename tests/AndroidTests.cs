/*
 * Checks, in this process, that messages GameData gets from Android change and save coins, that
 * the settings window returns the notification setting it read, and that selecting an owned runner
 * swaps the player model. The tests share one scene and its static state, so each starts from
 * MainMenu, reads totals before acting and restores the flags it changed.
 */
using UnityEngine;
using Xunit;
using static GameRun;

// In-process: Android's messages to GameData come only through a test's own call, as Android sends them.
[Collection("in-process")]
public class AndroidTests
{
	// The main menu, shown and settled (no surprise or missions window, whatever ran before).
	static void MainMenu()
	{
		InProcessScene();
		GameData.RunCount = 0;
		GameData.isMissionWindowShowed = true;
		GameLogic.CURRENT_GAME_STATE = 4;
		Engine.Run(1f);
	}

	[Fact]
	public void PurchaseOldCreditAndRecommendationReachGameDataAndAreSaved()
	{
		MainMenu();
		int bought = GameData.BuyedCredit, earned = GameData.EarnedCredit;
		AndroidActivity.ReportPurchase("tombik_coin_002");
		Assert.Equal(bought + 12000, GameData.BuyedCredit);
		// The old total arrives as a string and adds to the bought coins: 12000 and then 300 more
		// give 12300 over the starting value.
		GameObject.Find("GameData").SendMessage("setBuyedOldTotalCredit", "300");
		Assert.Equal(bought + 12300, GameData.BuyedCredit);
		GameObject.Find("GameData").SendMessage("catchRecommendFromAndroid", "");
		Assert.Equal(earned + 5000, GameData.EarnedCredit);
		Assert.True(GameData.isFacebookRecommend && GameOverMenu.isShowRecommendFacebookWindow);
		GameOverMenu.isShowRecommendFacebookWindow = false;
		Assert.Equal((bought + 12300).ToString(), Saved(Application.persistentDataPath, "BuyedCredit"));
		Assert.Equal((earned + 5000).ToString(), Saved(Application.persistentDataPath, "EarnedCredit"));
		Engine.Run(0.5f);
		// The shown balance is bought plus earned less used; from all zeros it reads 17300.
		Assert.Equal((bought + 12300 + earned + 5000 - GameData.UsedCredit).ToString(), GameObject.Find("creditText").GetComponent<EasyFontTextMesh>().Text);
	}

	[Fact]
	public void SettingsWindowHandsBackTheNotificationSettingItRead()
	{
		MainMenu();
		GameData.setNotifEnabled(true);
		Tap("SettingsBtn");
		Assert.Contains(GUI.Drawn, i => i.Kind == "toggle");
		// Tap counts pixels from the bottom left, so 800 minus 435 turns a spot measured from the
		// top into that frame; tapping there closes the window, and its toggle is gone afterwards.
		Tap(new Vector2(240f, 800f - 435f));
		Assert.DoesNotContain(GUI.Drawn, i => i.Kind == "toggle");
		Assert.True(GameData.IsNotifEnabled());
		GameData.setNotifEnabled(false);
	}

	[Fact]
	public void SelectingAnOwnedRunnerSwapsTheCameraModel()
	{
		MainMenu();
		int before = GameLogic.CURRENT_CHARACTER;
		GameData.isCharacterBuyed03 = true;
		Tap("meBtn");
		Engine.Run(1f);
		string way = before == 2 ? "leftBtn" : "rightBtn";
		Tap(way);
		Tap(way);
		Tap("selectBtn");
		Tap("backBtn");
		Engine.Run(1f);
		Assert.Equal(4, GameLogic.CURRENT_GAME_STATE);
		Assert.Equal(before == 2 ? "tombik(Clone)" : "fox(Clone)", GameObject.FindGameObjectWithTag("Player").name);
		Assert.Equal(GameLogic.CURRENT_CHARACTER, GameData.SelectedGameCharacter);
		GameLogic.CURRENT_CHARACTER = GameData.SelectedGameCharacter = before;
		Engine.Run(0.1f);
	}
}
