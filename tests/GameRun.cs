// Test helper: runs the start (game/) as a user does, with typed commands and its own saved data,
// reads what it printed and saved, and drives the scene in this process for the in-process tests.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameRun
{
	// Saved data of a player who has finished the first-run help, and has seen the missions window.
	public const string HelpDone = "i\tisHelpFinished\t1";
	public const string MissionsSeen = "i\tisMissionWindowShowed\t1";

	// A new folder for saved data, optionally holding the given PlayerPrefs lines ("i\tKey\tValue").
	public static string NewData(params string[] prefs)
	{
		string dir = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "prefs.txt"), prefs);
		return dir;
	}

	// Runs the commands (one per line) and returns what the start printed; graph stands in for the Facebook data.
	public static string Play(string commands, string data = null, string graph = null)
	{
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		info.Environment["PERSISTENT_DATA_PATH"] = data ?? NewData();
		info.Environment["RANDOM_SEED"] = "7";
		if (graph != null)
			info.Environment["FACEBOOK_GRAPH_FILE"] = graph;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// The lines printed after each `screen` command, up to the next one; Screens(o)[i] is the i-th.
	public static string[][] Screens(string output)
	{
		string[] lines = output.Replace("\r", "").Split('\n');
		return Enumerable.Range(0, lines.Length).Where(i => lines[i] == "screen")
			.Select(i => lines.Skip(i + 1).TakeWhile(l => l != "screen").ToArray()).ToArray();
	}

	// The lines printed by the last `screen` command.
	public static string[] LastScreen(string output) => Screens(output).Last();

	// VALUE of the screen's `text NAME: VALUE` line; null when there is none.
	public static string Text(string[] screen, string name)
	{
		return screen.SingleOrDefault(l => l.StartsWith("text " + name + ": "))?.Substring(name.Length + 7);
	}

	public static int Num(string[] screen, string name) => int.Parse(Text(screen, name));

	// The value saved (PlayerPrefs) under key in the data folder; null when there is none.
	public static string Saved(string data, string key)
	{
		return File.ReadAllLines(Path.Combine(data, "prefs.txt")).Select(l => l.Split('\t')).SingleOrDefault(l => l[1] == key)?[2];
	}

	// In-process: the engine is static, so the scene is built once per process, by whichever test comes first.
	public static void InProcessScene()
	{
		if (GameObject.Find("GameData") != null)
			return;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", NewData());
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.LoadScene(Scene.Build);
	}

	// In-process: a tap at p (screen pixels from the bottom left), then a quarter second.
	public static void Tap(Vector2 p)
	{
		Input.Touch(p, Vector2.zero, TouchPhase.Began);
		Input.MouseDown(new Vector3(p.x, p.y, 0f));
		Engine.Step();
		Engine.Run(0.25f);
	}

	public static void Tap(string button)
	{
		Rect r = GameObject.Find(button).GetComponent<GUITexture>().ScreenRect;
		Tap(new Vector2(r.x + r.width / 2f, r.y + r.height / 2f));
	}
}
