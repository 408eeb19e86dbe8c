using Xunit;

public class StartTests
{
	[Fact]
	public void MainMenuShowsSavedCoinsAndSettings()
	{
		string data = GameRun.NewData("i\tEarnedCredit\t1500", "i\tUsedCredit\t200", "i\tisMusicEnabled\t0");
		string[] screen = GameRun.LastScreen(GameRun.Play("wait 1\ntap SettingsBtn\nwait 0.5\nscreen\n", data));
		Assert.Contains("text creditText: 1300", screen);
		Assert.Contains("texture playBtn (240,520)", screen);
		Assert.Contains("toggle on (238,245)", screen);
		Assert.Contains("toggle off (238,305)", screen);
	}
}
