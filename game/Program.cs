// The start: builds the scene and runs frames on commands read from a file or standard input,
// printing what the screen shows (see README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const float W = 480f, H = 800f;

	public static int Main(string[] args)
	{
		// Invariant culture makes number parsing and printing use a dot as the decimal mark
		// whatever the machine's locale, so command files and printed output read the same
		// everywhere.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.LoadScene(Scene.Build);
		// A first argument is taken as the path of a command file; with none, commands come from
		// standard input until it ends.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// Blank lines and comments are skipped above, so the split always leaves at least one
			// word for Execute to read as w[0].
			if (!Execute(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
				Console.WriteLine("unknown command: " + line);
			// Flushing after each command keeps the output in step with the commands when it is
			// piped.
			Console.Out.Flush();
		}
		return 0;
	}

	static bool Execute(string[] w)
	{
		float a, b;
		switch (w[0])
		{
			case "wait":
				if (w.Length != 2 || !Num(w[1], out a))
					return false;
				Engine.Run(a);
				return true;
			case "tap":
				if (w.Length == 3 && Num(w[1], out a) && Num(w[2], out b))
				{
					// Command y counts down from the top, while Tap and the engine count up from
					// the bottom; "tap 240 100" touches (240, 700).
					Tap(new Vector2(a, H - b));
					return true;
				}
				if (w.Length != 2)
					return false;
				// A tap by name aims at the centre of the first active texture with that object
				// name; an unknown name prints its own message and returns true, so it is not also
				// reported as an unknown command.
				GUITexture t = FindButton(w[1]);
				if (t == null)
				{
					Console.WriteLine("no such button " + w[1]);
					return true;
				}
				Rect r = t.ScreenRect;
				Tap(new Vector2(r.x + r.width / 2f, r.y + r.height / 2f));
				return true;
			case "swipe":
				if (w.Length != 2)
					return false;
				Vector2 d;
				switch (w[1])
				{
					case "left": d = new Vector2(-100f, 0f); break;
					case "right": d = new Vector2(100f, 0f); break;
					case "up": d = new Vector2(0f, 100f); break;
					case "down": d = new Vector2(0f, -100f); break;
					default: return false;
				}
				// A swipe starts at the screen centre (240, 400), moves halfway, then ends 100
				// pixels away, one frame for each phase, and then runs a quarter second so the
				// move can play out.
				Vector2 mid = new Vector2(W / 2f, H / 2f);
				Input.Touch(mid, Vector2.zero, TouchPhase.Began);
				Engine.Step();
				Input.Touch(mid + d / 2f, d / 2f, TouchPhase.Moved);
				Engine.Step();
				Input.Touch(mid + d, d / 2f, TouchPhase.Ended);
				Engine.Step();
				Engine.Run(0.25f);
				return true;
			case "key":
				KeyCode key;
				if (w.Length != 2 || !Enum.TryParse<KeyCode>(w[1], out key))
					return false;
				Input.KeyDown(key);
				Engine.Step();
				Engine.Run(0.25f);
				return true;
			case "background":
				if (w.Length != 1)
					return false;
				// Pausing and resuming in separate frames gives pause handlers one frame in the
				// paused state before they see the resume.
				Engine.ApplicationPause(true);
				Engine.Step();
				Engine.ApplicationPause(false);
				Engine.Step();
				return true;
			case "screen":
				if (w.Length != 1)
					return false;
				PrintScreen();
				return true;
		}
		return false;
	}

	static bool Num(string s, out float v)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	static void Tap(Vector2 p)
	{
		Input.Touch(p, Vector2.zero, TouchPhase.Began);
		// Both a touch and a mouse press are raised in the same frame, so code that reads either
		// kind of input sees the tap.
		Input.MouseDown(new Vector3(p.x, p.y, 0f));
		Engine.Step();
		Engine.Run(0.25f);
	}

	static GUITexture FindButton(string name)
	{
		foreach (GUITexture t in Textures())
			if (t.gameObject.name == name)
				return t;
		return null;
	}

	// Active GUITextures in hierarchy order.
	static List<GUITexture> Textures()
	{
		var list = new List<GUITexture>();
		foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>())
			if (t.gameObject.activeInHierarchy)
				list.Add(t);
		return list;
	}

	static string P(float x, float y)
	{
		// Halves round away from zero: 2.5 prints as 3 and -2.5 as -3.
		return "(" + (int)Math.Round(x, MidpointRounding.AwayFromZero) + "," + (int)Math.Round(y, MidpointRounding.AwayFromZero) + ")";
	}

	static void PrintScreen()
	{
		Console.WriteLine("screen");
		foreach (GUITexture t in Textures())
		{
			Rect r = t.ScreenRect;
			// The texture's y is flipped back to count from the top, so a printed position can be
			// given unchanged to "tap x y".
			Console.WriteLine("texture " + t.gameObject.name + " " + P(r.x + r.width / 2f, H - (r.y + r.height / 2f)));
		}
		foreach (EasyFontTextMesh m in UnityEngine.Object.FindObjectsOfType<EasyFontTextMesh>())
			if (m.gameObject.activeInHierarchy)
				Console.WriteLine("text " + m.gameObject.name + ": " + (m.Text ?? ""));
		foreach (GUI.Item i in GUI.Drawn)
		{
			// GUI items are printed with their rect y as it stands, without the flip that textures
			// get.
			string at = P(i.Rect.x + i.Rect.width / 2f, i.Rect.y + i.Rect.height / 2f);
			if (i.Kind == "toggle")
				Console.WriteLine("toggle " + (i.On ? "on" : "off") + " " + at);
			else
				Console.WriteLine(i.Kind + " " + i.Text + " " + at);
		}
		foreach (string s in Engine.SoundsStarted)
			Console.WriteLine("sound " + s);
		// Clearing the list means each screen reports only the sounds started since the previous
		// one.
		Engine.SoundsStarted.Clear();
	}
}
