/*
 * Runs the game as its own process on typed commands and a fresh saved-data folder, then checks
 * the printed screens and saved prefs for pausing, settings, the runners screen, the shop, the
 * surprise window and the back key. Screens splits the output at each `screen` command, so s[i] is
 * the i-th one in the script. Tests that call Play twice on one folder show what survives a
 * restart.
 */
using System.Linq;
using Xunit;
using static GameRun;

public class MenuTests
{

	[Fact]
	public void PauseByButtonBackKeyAndBackgroundThenResumeSettingsAndMainMenu()
	{
		string data = GameRun.NewData(HelpDone, MissionsSeen);
		var s = Screens(GameRun.Play(
			"wait 1\ntap playBtn\nwait 4\ntap pauseBtn\nwait 1\nscreen\nwait 1\nscreen\n" +
			"tap resumeBtn\nwait 0.1\nscreen\nwait 1.5\nscreen\n" +
			"key Escape\nwait 1\nscreen\ntap resumeBtn\nwait 2\nbackground\nwait 1\nscreen\n" +
			"tap SettingsBtn\nwait 0.5\ntap 238 345\ntap 238 405\nscreen\ntap 240 520\nwait 0.5\ntap mainBtn\nwait 1\nscreen\n", data));
		Assert.Contains("text pausedText: Paused", s[0]);
		// The run stands still while paused.
		Assert.Equal(Num(s[0], "scoreText"), Num(s[1], "scoreText"));
		// Resuming waits a moment (state 9, no menu) before the run goes on.
		Assert.DoesNotContain("texture pauseBtn (432,48)", s[2]);
		Assert.Contains("texture pauseBtn (432,48)", s[3]);
		// The same run goes on: its distance is not cleared.
		Assert.True(Num(s[3], "distanceText") >= Num(s[0], "scoreText"));
		// Escape pauses as the button did, and after resuming, sending the game to the background
		// pauses it again.
		Assert.Contains("text pausedText: Paused", s[4]);
		Assert.Contains("text pausedText: Paused", s[5]);
		// Taps on both toggles in the pause menu's settings turn sound and music off; the saved 0s
		// are read after the run was left through mainBtn.
		Assert.Contains("toggle off (238,345)", s[6]);
		Assert.Contains("toggle off (238,405)", s[6]);
		Assert.Contains("texture playBtn (240,520)", s[7]);
		Assert.Equal("0", Saved(data, "isSoundEnabled"));
		Assert.Equal("0", Saved(data, "isMusicEnabled"));
	}

	[Fact]
	public void MainMenuSettingsSavesSoundAndMusicAndHandsTheNotificationSettingBack()
	{
		string data = GameRun.NewData();
		string output = GameRun.Play("wait 1\ntap SettingsBtn\nwait 0.5\ntap 238 305\nscreen\ntap 240 435\nwait 0.5\nscreen\n", data);
		var s = Screens(output);
		// With new data both toggles start on; the tap at 305 turns the second one off, and the
		// tap at 435 closes the window, removing every toggle.
		Assert.Contains("toggle on (238,245)", s[0]);
		Assert.Contains("toggle off (238,305)", s[0]);
		Assert.DoesNotContain(s[1], l => l.StartsWith("toggle"));
		// The setting must be read from Android before it is handed back on close; IndexOf gives
		// -1 for a missing line, which fails the check.
		int asked = output.IndexOf("android: isNotifEnabled()"), handed = output.IndexOf("android: setNotifEnabled(false)");
		Assert.True(asked >= 0 && handed > asked, output);
		Assert.Equal("1", Saved(data, "isSoundEnabled"));
		Assert.Equal("0", Saved(data, "isMusicEnabled"));
	}

	[Fact]
	public void RunnersBrowseBuySelectCoinPacksUnpaidAndAskFriends()
	{
		// 7000 coins pay for the 5000 runner and leave 2000, too few for the fox at 10000.
		string data = GameRun.NewData("i\tEarnedCredit\t7000");
		string output = GameRun.Play(
			"wait 1\ntap meBtn\nwait 1\ntap rightBtn\nwait 0.3\nscreen\ntap buyBtn\nwait 0.3\ntap selectBtn\nwait 0.3\nscreen\n" +
			"swipe left\nwait 0.3\ntap buyBtn\nwait 0.3\ntap backBtn\ntap 385 150\nwait 0.3\nscreen\n" +
			"tap 240 580\nwait 0.3\nscreen\ntap selectBtn\nwait 1\n", data);
		var s = Screens(output);
		Assert.Contains("text selectBtnText: Ask To Friends", s[0]);
		Assert.Contains("text buyPriceText: 5000", s[0]);
		Assert.Contains("text creditText: 2000", s[1]);
		Assert.Contains("text selectBtnText: Selected", s[1]);
		Assert.DoesNotContain("texture buyBtn (192,704)", s[1]);
		// Too few coins for the fox (10000): the coin-pack window, whose buttons reach billing.
		Assert.Contains("label 5,000 Coin     (140,155)", s[2]);
		Assert.Contains("texture backBtn (72,64)", s[2]);
		Assert.Contains("android: buyCoin(tombik_coin_001)", output);
		// Billing answers unpaid; the window closes.
		Assert.Contains("text creditText: 2000", s[3]);
		Assert.DoesNotContain(s[3], l => l.StartsWith("label"));
		Assert.Contains("text buyPriceText: 10000", s[3]);
		// Asking friends for the fox's ticket with Facebook off starts the login.
		Assert.Contains("android: trackEvent(facebook>login>>1)", output);
		// The bought runner was selected, so index 1 is saved.
		Assert.Equal("1", Saved(data, "SelectedGameCharacter"));

		// The selection stays after a restart: the screen opens on the girl, the first runner is not selected.
		string[] after = GameRun.LastScreen(GameRun.Play("wait 1\ntap meBtn\nwait 1\ntap leftBtn\nwait 0.3\nscreen\n", data));
		Assert.Contains("text selectBtnText: Select", after);
	}

	[Fact]
	public void ShopBuysWithCoinsKeepsThemAfterARestartAndTheHeadStartShowsInARun()
	{
		string data = GameRun.NewData("i\tEarnedCredit\t4500", "f\tUpdateValStorm\t5", HelpDone, MissionsSeen);
		var s = Screens(GameRun.Play(
			"wait 1\ntap ShopBtn\nwait 1\ntap 385 195\ntap 385 435\ntap 385 255\nwait 0.3\nscreen\ntap backBtn\nwait 1\nscreen\n", data));
		// 4500 coins less the three buys leave 1500, and the same lines must appear again after
		// the restart below.
		string[] expected = { "text creditText: 1500", "label Head Start (1) (140,200)", "label Zipzip Time (Lv 1) (140,440)", "label Life (0) (140,260)" };
		foreach (string line in expected)
			Assert.Contains(line, s[0]);
		// A full upgrade is not for sale.
		Assert.Contains("label Max (260,620)", s[0]);
		Assert.DoesNotContain("button buyBtnStyle (385,615)", s[0]);
		Assert.Contains("texture playBtn (240,520)", s[1]);

		// A second run on the same folder: Escape leaves the shop, and the head start bought
		// before shows its button in the run.
		s = Screens(GameRun.Play("wait 1\ntap ShopBtn\nwait 1\nscreen\nkey Escape\nwait 1\ntap playBtn\nwait 4\nscreen\n", data));
		foreach (string line in expected)
			Assert.Contains(line, s[0]);
		Assert.Contains("texture headStartBtn (408,640)", s[1]);
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(5, true)]
	public void SurpriseComesOnlyAfterEnoughRunsThenTheMainMenu(int runs, bool surprise)
	{
		// With a run count of 2 the menu comes at once; with 5 the surprise sound plays first, and
		// after 3 more seconds both reach the menu.
		var s = Screens(GameRun.Play("wait 0.5\nscreen\nwait 3\nscreen\n", GameRun.NewData("i\tRunCount\t" + runs)));
		Assert.Equal(surprise, s[0].Contains("sound surprise"));
		Assert.Equal(!surprise, s[0].Any(l => l.StartsWith("texture playBtn")));
		Assert.Contains("texture playBtn (240,520)", s[1]);
	}

	[Fact]
	public void BackKeyOnEachScreen()
	{
		string output = GameRun.Play(
			"wait 1\nkey Escape\ntap meBtn\nwait 1\nkey Escape\nwait 1\ntap ShopBtn\nwait 1\nkey Escape\nwait 1\n" +
			"tap friendsBtn\nwait 1\nkey Escape\nwait 1\ntap playBtn\nwait 4\nkey Escape\nwait 1\nscreen\n" +
			"tap resumeBtn\nwait 25\nscreen\nkey Escape\nwait 1\nscreen\n", GameRun.NewData(HelpDone, MissionsSeen));
		var s = Screens(output);
		// Every named tap found its button, so each Escape came back to the main menu.
		Assert.DoesNotContain("no such button", output);
		// Escape on the main menu asks Android for the close dialog exactly once; on the other
		// screens it goes back or pauses.
		Assert.Single(output.Split('\n'), l => l.StartsWith("android: showCloseDialog()"));
		Assert.Contains("text pausedText: Paused", s[0]);
		Assert.Contains("text scoreTitleText: SCORE", s[1]);
		Assert.Contains("texture playBtn (240,520)", s[2]);
	}
}
