using System;
using System.IO;
using System.Linq;
using Xunit;
using static GameRun;

// Facebook jobs (login, friends, scores, sharing, friend boards) and mail (requests, accept, tickets),
// run through the start against the graph data (stubs/Facebook/graph.json).
public class FacebookTests
{
	const string FacebookOn = "i\tisFacebookEnabled\t1";

	static string Pic(string id) { return Path.Combine(AppContext.BaseDirectory, "pictures", id + ".png"); }

	// The login coins come once: a player who earned them before gets none the second time.
	[Theory]
	[InlineData(false, "text creditText: 5000")]
	[InlineData(true, "text creditText: 0")]
	public void LoginFromFriendsScreenListsFriendsWithPictures(bool earnedBefore, string coins)
	{
		string data = earnedBefore ? GameRun.NewData("i\tisFacebookLoginCreditEarned\t1") : GameRun.NewData();
		string output = GameRun.Play("wait 1\ntap friendsBtn\nwait 0.5\ntap 240 320\nwait 1\nscreen\n"
			+ "tap backBtn\nwait 1\nscreen\n", data);
		string[][] s = Screens(output);
		Assert.Equal(new[] { "1", "Ada Brook", "1500", "2", "Ben Carver", "900", "3", "Cleo Dunn", "400",
			"4", "Dev Ellis", "150", "5", "Robin Vale", "0" },
			s[0].Where(l => l.StartsWith("label ")).Select(l => l.Substring(6, l.LastIndexOf(" (") - 6)));
		Assert.Contains(coins, s[1]);
		foreach (string id in new[] { "100001", "100002", "100003", "100004", "100005" })
			Assert.Equal(File.ReadAllBytes(Pic(id)), File.ReadAllBytes(Path.Combine(data, id + ".png")));
	}

	// Login at game over posts the run's best score; the friends screen then lists the player with it.
	[Fact]
	public void LoginFromGameOverPostsBestScore()
	{
		string output = GameRun.Play("wait 1\ntap playBtn\nwait 15\ntap 240 520\nwait 1\nscreen\n"
			+ "tap 240 520\ntap mainBtn\nwait 1\ntap friendsBtn\nwait 1\nscreen\n", GameRun.NewData(HelpDone, MissionsSeen));
		string[][] s = Screens(output);
		int best = Num(s[0], "bestText");
		Assert.NotEqual(0, best);
		Assert.Contains("label and earned 5000 (235,450)", s[0]);
		Assert.Contains("button recommendFbBtnStyle (235,430)", s[0]);
		int me = Array.FindIndex(s[1], l => l.StartsWith("label Robin Vale "));
		Assert.StartsWith("label " + best + " ", s[1][me + 1]);
	}

	// Logging in from an unowned runner's "Ask To Friends" sends the ask; the tickets in the
	// requests unlock runner 1 (one ticket) and runner 2 (two tickets) on entering the screen again.
	[Fact]
	public void LoginFromRunnersAsksForTicketAndTicketsUnlock()
	{
		string output = GameRun.Play("wait 1\ntap meBtn\nwait 1\ntap rightBtn\nwait 1\nscreen\ntap selectBtn\nwait 1\n"
			+ "tap backBtn\nwait 1\ntap meBtn\nwait 1\nscreen\ntap rightBtn\nwait 1\nscreen\n");
		Assert.Contains("text selectBtnText: Ask To Friends", output);
		Assert.Contains("facebook: apprequest to=all title=Request Ticket message=Requested a ticket from you! "
			+ "data={\"requestType\":1,\"characterIndex\":1}", output);
		string[][] s = Screens(output);
		Assert.Contains("text creditText: 5000", s[1]);
		Assert.Contains("text selectBtnText: Select", s[1]);
		Assert.Contains("text selectBtnText: Select", s[2]);
	}

	// With the list known, a new best score that passes Dev Ellis (150) shows the dialog; its share
	// and the share button post to the feed; recommend pays 5000 once; boards stood beside the track.
	[Fact]
	public void PassingFriendShowsBeatDialogAndSharesPost()
	{
		string data = GameRun.NewData(HelpDone, MissionsSeen, FacebookOn, "i\tBestScore\t95", "f\tScoreMultiplier\t2");
		string output = GameRun.Play("wait 1\ntap playBtn\nwait 4\nscreen\nwait 15\nscreen\ntap 175 520\n"
			+ "tap shareBtn\ntap 235 430\nwait 0.5\nscreen\ntap 240 520\ntap mainBtn\nwait 1\nscreen\n", data);
		string[][] s = Screens(output);
		Assert.Contains("text friendScoreText: 150", s[0]);
		Assert.Contains("label You passed (235,380)", s[1]);
		Assert.Contains("label Dev Ellis's (235,410)", s[1]);
		Assert.Contains(s[1], l => l.Contains("facebook: feed Robin Vale passed the high score of Dev Ellis | score :"));
		Assert.Contains(s[1], l => l.Contains("facebook: feed Robin Vale got new high score | score :"));
		Assert.Contains(s[1], l => l.Contains("facebook: feed LanleVo | Brand new runner game"));
		Assert.Contains("label You recommended Tombik (235,410)", s[2]);
		Assert.DoesNotContain(s[3], l => l.Contains("recommendFbBtnStyle"));
		Assert.Contains("text creditText: 5000", s[3]);
	}

	// A best score above the one Facebook holds is posted at login; the list fetched again shows the
	// friends it passed, who are sent to the server and announced at the next game over; Dev's
	// board beside the track shows his own score, not that of whoever stands at his old place.
	[Fact]
	public void LoginPostingHigherBestScoreFindsPassedFriends()
	{
		string output = GameRun.Play("wait 3\nscreen\ntap playBtn\nwait 15\nscreen\n",
			GameRun.NewData(HelpDone, MissionsSeen, FacebookOn, "i\tBestScore\t500"));
		Assert.Contains("android: sendBeatedsToServer(100004>100005##100001#500#)", output);
		Assert.Contains("text friendScoreText: 150", Screens(output)[0]);
		Assert.Contains("label Cleo Dunn's (235,410)", GameRun.LastScreen(output));
	}

	// Saved as logged in, the start logs in again by itself: the mail window lists the requests and
	// accepting Dev's ask sends him a ticket and deletes the request.
	[Fact]
	public void MailListsRequestsAndAcceptSendsTicket()
	{
		string output = GameRun.Play("wait 2\ntap mailBtn\nwait 0.5\nscreen\ntap 370 265\nwait 0.5\nscreen\n",
			GameRun.NewData(FacebookOn));
		string[] before = Screens(output)[0];
		Assert.Equal(new[] { "Ada Brook", "Ben Carver", "Cleo Dunn", "Dev Ellis" },
			before.Where(l => l.StartsWith("label ") && new[] { ",60)", ",120)", ",180)", ",240)" }.Any(l.EndsWith))
				.Select(l => l.Substring(6, l.LastIndexOf(" (") - 6)));
		Assert.Contains("button acceptBtnStyle (370,265)", before);
		Assert.Contains("facebook: apprequest to=100005 title=Send Ticket message=Here is a new ticket. Have fun! "
			+ "data={\"requestType\":0,\"characterIndex\":1}", output);
		string[] after = GameRun.LastScreen(output);
		Assert.DoesNotContain("label Dev Ellis (55,240)", after);
		Assert.DoesNotContain("button acceptBtnStyle (370,265)", after);
		Assert.Contains("label Cleo Dunn (55,180)", after);
		Assert.Contains("texture mailBtn (408,520)", after);
	}

	// A login that does not grant publish_actions leaves Facebook off: no coins, the button is back.
	[Fact]
	public void LoginWithoutPublishPermissionIsDeclined()
	{
		string graph = Path.Combine(GameRun.NewData(), "graph.json");
		File.WriteAllText(graph, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "graph.json"))
			.Replace("\"basic_info\", \"publish_actions\"", "\"basic_info\""));
		string data = GameRun.NewData();
		string[][] s = Screens(GameRun.Play("wait 1\ntap friendsBtn\nwait 0.5\ntap 240 320\nwait 1\nscreen\ntap backBtn\nwait 1\nscreen\n", data, graph));
		Assert.Contains("button connFaceBtnStyle (245,320)", s[0]);
		Assert.Contains("text creditText: 0", s[1]);
		Assert.Equal("0", Saved(data, "isFacebookEnabled"));
	}
}
