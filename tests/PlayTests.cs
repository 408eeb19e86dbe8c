using System.Linq;
using Xunit;
using static GameRun;

// Jobs 2 (a run from Play) and 3 (first-run help). Routes follow the track the game lays with
// RANDOM_SEED=7; while the help is unfinished the ground is plain, and the whole run meets these rows:
// a low barrier in the middle lane at 108.9 m, a stack there at 124.3, coins on the right at
// 136-143 and 167-173, a high barrier on the left at 185.8, a low one on the left at 201.1, a high
// one on the left at 231.3.
public class PlayTests
{
	[Fact]
	public void WholeRunFromPlayToGameOverReplayAndMainMenu()
	{
		string data = GameRun.NewData("i\tLifeCount\t1", "f\tScoreMultiplier\t1.5", "i\tEarnedCredit\t100", "i\tBestScore\t300");
		string[][] s = Screens(GameRun.Play(string.Join("\n",
			"wait 1", "tap playBtn", "wait 0.5", "screen",                             // 0 intro
			"wait 2.5", "swipe left", "swipe right", "swipe up", "wait 1.2", "swipe down", // the help's four moves
			"wait 5", "swipe up", "wait 1.5", "swipe right", "screen",                 // 1 over the low barrier, to the right lane
			"wait 4", "swipe left", "swipe left", "swipe down", "wait 1", "screen",    // 2 coins taken, left, under the high barrier
			"wait 1", "screen",                                                        // 3 a life spent on the low barrier
			"wait 0.5", "screen",                                                      // 4 on toward the high barrier on the left
			"wait 5", "screen",                                                        // 5 caught: game over
			"tap playBtn", "wait 1", "screen", "wait 1", "screen",                     // 6, 7 replay
			"wait 20", "tap mainBtn", "wait 1", "screen", ""), data));

		Assert.Null(Text(s[0], "distanceText"));
		Assert.Contains("sound moruk", s[0]);
		Assert.InRange(Num(s[1], "distanceText"), 115, 130);
		Assert.Equal("1", Text(s[1], "healthText"));
		Assert.Equal(new[] { "sound toLeft", "sound toRight", "sound jump", "sound crouch", "sound jump", "sound toRight" }, s[1].Where(l => l.StartsWith("sound ")));
		Assert.Equal("10", Text(s[2], "creditText"));
		Assert.Equal("1", Text(s[2], "healthText"));
		Assert.InRange(Num(s[2], "distanceText"), 188, 200);
		Assert.Equal("0", Text(s[3], "healthText"));
		Assert.True(Num(s[3], "distanceText") > 205);
		Assert.DoesNotContain("sound crash", s[4]);

		// Caught a few metres on: the score is that distance x 1.5, and it is the new best.
		int lastDistance = Num(s[4], "distanceText");
		Assert.Contains("sound crash", s[5]);
		string score = Text(s[5], "scoreText");
		Assert.InRange(int.Parse(score), (int)(lastDistance * 1.5), (int)((lastDistance + 25) * 1.5));
		Assert.Equal(score, Text(s[5], "bestText"));
		Assert.Equal("1.5", Text(s[5], "multiText"));
		Assert.Equal("10", Text(s[5], "earnedText"));
		Assert.Equal(score, Saved(data, "BestScore"));

		Assert.Equal("0", Text(s[6], "creditText"));
		Assert.True(Num(s[7], "distanceText") > Num(s[6], "distanceText"));
		Assert.True(Num(s[6], "distanceText") < 30);

		Assert.Contains("texture playBtn (240,520)", s[8]);
		Assert.Equal("110", Text(s[8], "creditText"));
		Assert.Equal("110", Saved(data, "EarnedCredit"));
	}

	[Fact]
	public void HelpAsksForEachMoveInTurnThenBarrierRowsBegin()
	{
		string data = GameRun.NewData("i\tLifeCount\t1");
		string[][] s = Screens(GameRun.Play(string.Join("\n",
			"wait 1", "tap playBtn", "wait 3", "screen", "swipe right", "screen", "swipe left", "screen",
			"swipe right", "screen", "swipe up", "wait 1.2", "screen", "wait 20", "screen",
			"swipe down", "screen", "swipe left", "wait 4.3", "swipe right", "wait 2", "screen", ""), data));

		string Label(string[] screen) => screen.FirstOrDefault(l => l.StartsWith("label "));
		Assert.Equal("label Swipe left (240,270)", Label(s[0]));
		Assert.Equal("label Swipe left (240,270)", Label(s[1]));        // another move is not the one asked for
		Assert.Equal("label Swipe right (240,270)", Label(s[2]));
		Assert.Equal("label Swipe up to jump (240,270)", Label(s[3]));
		Assert.Equal("label Swipe down to crouch (240,270)", Label(s[4]));
		// 20 s on without the last move: no barrier rows, so nothing is hit.
		Assert.Equal("label Swipe down to crouch (240,270)", Label(s[5]));
		Assert.True(Num(s[5], "distanceText") > 250);
		Assert.Equal("1", Text(s[5], "healthText"));
		Assert.Equal("1", Saved(data, "isHelpFinished"));
		Assert.Null(Label(s[6]));
		// Rows begin: in the middle lane the life is spent on a low barrier at 369.4 m; before a stack
		// there at 385.6 the runner moves right, to coins at 399-405.
		Assert.Equal("0", Text(s[7], "healthText"));
		Assert.True(Num(s[7], "creditText") > 0);
	}
}
