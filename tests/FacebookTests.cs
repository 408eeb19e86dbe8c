using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Facebook jobs (login, friends, scores, sharing, friend boards) and mail (requests, accept, tickets),
// run through the start against the graph data (stubs/Facebook/graph.json).
public class FacebookTests
{
	const string Played = "i\tisHelpFinished\t1";
	const string MissionsSeen = "i\tisMissionWindowShowed\t1";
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
		string[] list = GameRun.LastScreen(output.Substring(0, output.LastIndexOf("\nscreen\n")));
		Assert.Equal(new[] { "1", "Ada Brook", "1500", "2", "Ben Carver", "900", "3", "Cleo Dunn", "400",
			"4", "Dev Ellis", "150", "5", "Robin Vale", "0" },
			list.Where(l => l.StartsWith("label ")).Select(l => l.Substring(6, l.LastIndexOf(" (") - 6)));
		Assert.Contains(coins, GameRun.LastScreen(output));
		foreach (string id in new[] { "100001", "100002", "100003", "100004", "100005" })
			Assert.Equal(File.ReadAllBytes(Pic(id)), File.ReadAllBytes(Path.Combine(data, id + ".png")));
	}

	// Login at game over posts the run's best score; the friends screen then lists the player with it.
	[Fact]
	public void LoginFromGameOverPostsBestScore()
	{
		string output = GameRun.Play("wait 1\ntap playBtn\nwait 15\ntap 240 520\nwait 1\nscreen\n"
			+ "tap 240 520\ntap mainBtn\nwait 1\ntap friendsBtn\nwait 1\nscreen\n", GameRun.NewData(Played, MissionsSeen));
		string[] gameOver = output.Split("\nscreen\n")[1].Split('\n');
		string best = gameOver.Single(l => l.StartsWith("text bestText: ")).Substring(15);
		Assert.NotEqual("0", best);
		Assert.Contains("label and earned 5000 (235,450)", gameOver);
		Assert.Contains("button recommendFbBtnStyle (235,430)", gameOver);
		string[] friends = GameRun.LastScreen(output);
		int me = Array.FindIndex(friends, l => l.StartsWith("label Robin Vale "));
		Assert.StartsWith("label " + best + " ", friends[me + 1]);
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
		string[] screens = output.Split("\nscreen\n");
		Assert.Contains("text creditText: 5000", screens[2]);
		Assert.Contains("text selectBtnText: Select", screens[2]);
		Assert.Contains("text selectBtnText: Select", screens[3]);
	}

	// With the list known, a new best score that passes Dev Ellis (150) shows the dialog; its share
	// and the share button post to the feed; recommend pays 5000 once; boards stood beside the track.
	[Fact]
	public void PassingFriendShowsBeatDialogAndSharesPost()
	{
		string data = GameRun.NewData(Played, MissionsSeen, FacebookOn, "i\tBestScore\t95", "f\tScoreMultiplier\t2");
		string output = GameRun.Play("wait 1\ntap playBtn\nwait 4\nscreen\nwait 15\nscreen\ntap 175 520\n"
			+ "tap shareBtn\ntap 235 430\nwait 0.5\nscreen\ntap 240 520\ntap mainBtn\nwait 1\nscreen\n", data);
		string[] screens = output.Split("\nscreen\n");
		Assert.Contains("text friendScoreText: 150", screens[1]);
		Assert.Contains("label You passed (235,380)", screens[2]);
		Assert.Contains("label Dev Ellis's (235,410)", screens[2]);
		Assert.Contains("facebook: feed Robin Vale passed the high score of Dev Ellis | score :", screens[2]);
		Assert.Contains("facebook: feed Robin Vale got new high score | score :", screens[2]);
		Assert.Contains("facebook: feed LanleVo | Brand new runner game", screens[2]);
		Assert.Contains("label You recommended Tombik (235,410)", screens[3]);
		Assert.DoesNotContain("recommendFbBtnStyle", screens[4]);
		Assert.Contains("text creditText: 5000", screens[4]);
	}

	// Saved as logged in, the start logs in again by itself: the mail window lists the requests and
	// accepting Dev's ask sends him a ticket and deletes the request.
	[Fact]
	public void MailListsRequestsAndAcceptSendsTicket()
	{
		string output = GameRun.Play("wait 2\ntap mailBtn\nwait 0.5\nscreen\ntap 370 265\nwait 0.5\nscreen\n",
			GameRun.NewData(FacebookOn));
		string[] before = output.Split("\nscreen\n")[1].Split('\n');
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
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true };
		info.Environment["PERSISTENT_DATA_PATH"] = data;
		info.Environment["FACEBOOK_GRAPH_FILE"] = graph;
		string output;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write("wait 1\ntap friendsBtn\nwait 0.5\ntap 240 320\nwait 1\nscreen\ntap backBtn\nwait 1\nscreen\n");
			p.StandardInput.Close();
			output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
		}
		Assert.Contains("button connFaceBtnStyle (245,320)", output.Split("\nscreen\n")[1]);
		Assert.Contains("text creditText: 0", GameRun.LastScreen(output));
		Assert.Contains("i\tisFacebookEnabled\t0", File.ReadAllLines(Path.Combine(data, "prefs.txt")));
	}
}
