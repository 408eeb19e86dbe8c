using Xunit;
using static GameRun;

// Job 8: the missions window, a run ticking a mission and the missions screen after the last one.
public class MissionTests
{
	const string Close = "tap 225 515";  // the window's close button
	const string Window = "label COMPLETE MISSIONS (160,205)";

	[Fact]
	public void WindowShowsItselfOnceAfterTheHelpAndFromItsButton()
	{
		string data = GameRun.NewData(GameRun.HelpDone);
		string output = GameRun.Play(string.Join("\n", "wait 1", "screen", Close, "wait 0.5", "screen",
			"tap missionBtn", "wait 0.5", "screen", ""), data);
		string[][] shown = Screens(output);
		Assert.Contains(Window, shown[0]);
		Assert.Contains("label Jump 5 times in one run (110,435)", shown[0]);
		Assert.DoesNotContain(Window, shown[1]);
		Assert.Contains(Window, shown[2]);
		Assert.Contains("label Run 500 m in one run (110,335)", shown[2]);

		// Not by itself again, once shown; nor before the help is finished.
		Assert.DoesNotContain(Window, GameRun.LastScreen(GameRun.Play("wait 1\nscreen\n", data)));
		Assert.DoesNotContain(Window, GameRun.LastScreen(GameRun.Play("wait 1\nscreen\n")));
	}

	// Five jumps, then the run ends on a stack in the middle lane at about 100 m.
	const string FiveJumps = "wait 1\ntap playBtn\nwait 3\nswipe up\nwait 1.2\nswipe up\nwait 1.2\nswipe up\nwait 1.2\n"
		+ "swipe up\nwait 1.2\nswipe up\nwait 7\nscreen\n";

	[Fact]
	public void RunMeetingAMissionTicksItAndTheLastOneShowsTheMissionsScreen()
	{
		string data = GameRun.NewData(GameRun.HelpDone, GameRun.MissionsSeen);
		string[] screen = GameRun.LastScreen(GameRun.Play(FiveJumps, data));
		Assert.Contains("texture mainBtn (96,720)", screen);
		Assert.Equal("1", Saved(data, "missionFinished2"));
		Assert.NotEqual("1", Saved(data, "missionFinished0"));

		data = GameRun.NewData(GameRun.HelpDone, GameRun.MissionsSeen, "i\tmissionFinished0\t1", "i\tmissionFinished1\t1");
		string output = GameRun.Play(FiveJumps + "tap backBtn\nwait 2\nscreen\ntap mainBtn\nwait 1\ntap missionBtn\nwait 0.5\nscreen\n", data);
		string[][] s = Screens(output);
		Assert.Contains("text title1: ALL MISSIONS", s[0]);
		Assert.Contains("text valueText: x1.1", s[0]);
		Assert.Contains("sound surprise", s[0]);
		// Back to game over: the score uses the new multiplier, and so does the saved best.
		Assert.Contains("text multiText: 1.1", s[1]);
		int score = Num(s[1], "scoreText");
		Assert.Contains("text bestText: " + score, s[1]);
		Assert.Equal(score.ToString(), Saved(data, "BestScore"));
		// A new, harder set with nothing finished.
		Assert.Contains("label x1.2 SCORE MULTIPLIER (125,275)", s[2]);
		Assert.Contains("label Run 750 m in one run (110,335)", s[2]);
		Assert.Equal("0", Saved(data, "missionFinished2"));
	}
}
