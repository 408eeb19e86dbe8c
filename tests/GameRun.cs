// Test helper: runs the start (game/) as a user does, with typed commands and its own saved data.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

public static class GameRun
{
	// A new folder for saved data, optionally holding the given PlayerPrefs lines ("i\tKey\tValue").
	public static string NewData(params string[] prefs)
	{
		string dir = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "prefs.txt"), prefs);
		return dir;
	}

	// Runs the commands (one per line) and returns what the start printed.
	public static string Play(string commands, string data = null)
	{
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		info.Environment["PERSISTENT_DATA_PATH"] = data ?? NewData();
		info.Environment["RANDOM_SEED"] = "7";
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// The lines printed by the last `screen` command.
	public static string[] LastScreen(string output)
	{
		string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		int start = Array.LastIndexOf(lines, "screen");
		return lines.Skip(start + 1).TakeWhile(l => l != "screen").ToArray();
	}
}
