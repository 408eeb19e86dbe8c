using Xunit;
using static GameRun;

public class StartTests
{
	// The start loads the saved data: coins on the main menu, the settings in their window, and the
	// best score that game over shows after a run that does not beat it.
	[Fact]
	public void MainMenuShowsSavedCoinsSettingsAndBestScore()
	{
		string data = NewData("i\tEarnedCredit\t1500", "i\tUsedCredit\t200", "i\tisMusicEnabled\t0",
			"i\tBestScore\t9999", GameRun.HelpDone, GameRun.MissionsSeen);
		string[][] s = Screens(Play("wait 1\ntap SettingsBtn\nwait 0.5\nscreen\ntap 240 435\nwait 0.5\n"
			+ "tap playBtn\nwait 40\nscreen\n", data));
		Assert.Contains("text creditText: 1300", s[0]);
		Assert.Contains("texture playBtn (240,520)", s[0]);
		Assert.Contains("toggle on (238,245)", s[0]);
		Assert.Contains("toggle off (238,305)", s[0]);
		Assert.Contains("text bestTitleText: best", s[1]);
		Assert.Equal("9999", Text(s[1], "bestText"));
	}
}
