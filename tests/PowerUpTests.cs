using Xunit;
using static GameRun;

// Power-ups through the start: the head start button with the eagle, storms by double tap, a life
// spent on a barrier and a power-up picked up on the track, each seen on `screen` and in saved data.
public class PowerUpTests
{
	// A first run: the four moves of the help, after which barrier rows begin on a plain track.
	const string FirstRun = "wait 2\ntap playBtn\nwait 3\nswipe left\nswipe right\nswipe up\nwait 1\nswipe down\nwait 1\n";

	[Fact]
	public void HeadStartButtonSpendsOneAndTheEagleCarriesTheRunner()
	{
		string data = GameRun.NewData("i\tHeadStartCount\t1", HelpDone, MissionsSeen);
		string[][] s = Screens(GameRun.Play("wait 2\ntap playBtn\nwait 3\nscreen\ntap headStartBtn\nwait 1\nscreen\nwait 2\nscreen\nwait 9\nscreen\n", data));
		Assert.Contains("texture headStartBtn (408,640)", s[0]);
		Assert.Contains("texture headStartIcon (38,772)", s[1]);
		Assert.DoesNotContain(s[1], l => l.StartsWith("texture headStartBtn"));
		// Carried at the runner's speed plus 10.
		Assert.True(Num(s[2], "distanceText") - Num(s[1], "distanceText") > 35);
		Assert.DoesNotContain(s[3], l => l.StartsWith("texture headStartIcon"));
		Assert.Equal("0", Saved(data, "HeadStartCount"));
	}

	[Fact]
	public void StormByDoubleTapCatchesTheBarriersAhead()
	{
		string script = FirstRun + "tap 240 400\ntap 240 400\nwait 0.5\nscreen\nswipe up\nwait 16\nscreen\n";
		string data = GameRun.NewData("i\tStormCount\t1");
		string[][] storm = Screens(GameRun.Play(script, data));
		string[][] none = Screens(GameRun.Play(script, GameRun.NewData("i\tStormCount\t0")));
		Assert.Contains("texture stormIcon (38,772)", storm[0]);
		Assert.Contains("sound tornado", storm[0]);
		Assert.Contains("text stormText: 0", storm[0]);
		Assert.Equal("0", Saved(data, "StormCount"));
		// Both runs stay in the middle lane; the whirlwinds, still there after a jump, take the
		// barriers there for a while.
		Assert.True(Num(storm[1], "bestText") > Num(none[1], "bestText") + 20);
	}

	[Theory]
	[InlineData("0", "tap 240 400\ntap 240 400\n")]
	[InlineData("1", "tap 240 400\nwait 0.2\ntap 240 400\n")]
	public void NoStormWithoutStockOrWhenTheSecondTapIsLate(string storms, string taps)
	{
		string data = GameRun.NewData("i\tStormCount\t" + storms);
		string[] s = GameRun.LastScreen(GameRun.Play(FirstRun + taps + "wait 0.5\nscreen\n", data));
		Assert.DoesNotContain(s, l => l.StartsWith("texture stormIcon"));
		Assert.Contains("text stormText: " + storms, s);
		Assert.Equal(storms, Saved(data, "StormCount"));
	}

	[Fact]
	public void ALifeIsSpentOnABarrierAndTheRunGoesOn()
	{
		string script = FirstRun + "wait 6\nscreen\nwait 2.5\nscreen\n";
		string data = GameRun.NewData("i\tLifeCount\t1", "i\tStormCount\t0");
		string[][] life = Screens(GameRun.Play(script, data));
		string[][] none = Screens(GameRun.Play(script, GameRun.NewData("i\tStormCount\t0")));
		Assert.Contains("text healthText: 1", life[0]);
		Assert.Contains("text healthText: 0", life[1]);
		Assert.DoesNotContain("sound crash", life[1]);
		Assert.True(Num(life[1], "distanceText") > Num(life[0], "distanceText") + 20);
		Assert.Contains("sound crash", none[1]);
		Assert.Equal("0", Saved(data, "LifeCount"));
	}

	// Seeded (RANDOM_SEED 7): with lives to pass the barriers, in the left lane over a left bridge at
	// 120-180 m, then the right lane to a zipzip at 406.5 m (about 32 s into the run), then the left
	// lane again before a piece without a right lane at 420; its bar goes 10 s later.
	[Fact]
	public void APowerUpOnTheTrackShowsItsBarUntilItEnds()
	{
		string data = GameRun.NewData(HelpDone, MissionsSeen, "i\tLifeCount\t99");
		string[][] s = Screens(GameRun.Play("wait 2\ntap playBtn\nwait 7.8\nswipe left\nwait 20.2\nswipe right\nswipe right\nwait 3.7\n"
			+ "swipe left\nswipe left\nscreen\nwait 9.8\nscreen\n", data));
		Assert.Contains("sound bonus", s[0]);
		Assert.Contains(s[0], l => l.StartsWith("texture zipzipIcon") || l.StartsWith("texture magneticIcon") || l.StartsWith("texture x2Icon"));
		Assert.DoesNotContain(s[1], l => l.Contains("Icon"));
		Assert.Contains(s[1], l => l.StartsWith("text distanceText"));
	}
}
