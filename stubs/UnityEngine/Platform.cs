// Plain stand-in for Unity's engine: the platform side. PlayerPrefs (kept in a file under
// Application.persistentDataPath), Application (Android), the Android bridge with a stand-in of
// the game's activity, WWW for local files, and Debug (console lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android in this stub, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>PERSISTENT_DATA_PATH if set, else LocalApplicationData/endless-runner; created if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "endless-runner");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	/// <summary>Saved in prefs.txt under persistentDataPath (one "type key value" line each, escaped).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string PrefsPath => Path.Combine(Application.persistentDataPath, "prefs.txt");
		static Dictionary<string, object> Values
		{
			get
			{
				string f = PrefsPath;
				if (values != null && loadedFrom == f) return values;
				values = new Dictionary<string, object>();
				loadedFrom = f;
				if (File.Exists(f))
					foreach (string line in File.ReadAllLines(f))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float fl)) values[key] = fl;
						else if (p[0] == "s") values[key] = v;
					}
				return values;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		/// <summary>
		/// Only this call writes the file. Unity also saves PlayerPrefs on its own when the
		/// application quits, which this stub does not do.
		/// </summary>
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(PrefsPath, sb.ToString());
		}
	}

	public class AndroidJavaObject
	{
		internal readonly string className;
		/// <summary>
		/// The class name is kept and the arguments are ignored. No Java object is made, unlike
		/// Unity, which constructs one on the Java side.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidActivityObject();
			return default;
		}
		/// <summary>
		/// Answers default for every method, unlike Unity, which calls the named Java method.
		/// </summary>
		public virtual T Call<T>(string methodName, params object[] args) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The game's Android activity: prints each call, answers 0 (isNotifEnabled: 1 after setNotifEnabled("true")).
	/// Its billing never pays on its own.</summary>
	internal class AndroidActivityObject : AndroidJavaObject
	{
		internal static bool notifEnabled;
		public AndroidActivityObject() : base("currentActivity") { }
		public override T Call<T>(string methodName, params object[] args)
		{
			var parts = new List<string>();
			if (args != null) foreach (object a in args) parts.Add(a == null ? "" : Convert.ToString(a, CultureInfo.InvariantCulture));
			Console.WriteLine("android: " + methodName + "(" + string.Join(",", parts) + ")");
			if (methodName == "setNotifEnabled" && args != null && args.Length > 0) notifEnabled = string.Equals(Convert.ToString(args[0]), "true", StringComparison.OrdinalIgnoreCase);
			object answer = methodName == "isNotifEnabled" ? (notifEnabled ? 1 : 0) : 0;
			if (typeof(T) == typeof(int)) return (T)answer;
			if (typeof(T) == typeof(string)) return (T)(object)answer.ToString();
			if (typeof(T) == typeof(bool)) return (T)(object)((int)answer != 0);
			return default;
		}
	}

	/// <summary>Host, for tests: a purchase the store reports, sent back as Android does.</summary>
	public static class AndroidActivity
	{
		public static void ReportPurchase(string sku)
		{
			GameObject go = GameObject.Find("GameData");
			if (go != null) go.SendMessage("setBuyedCredit", sku);
			else Console.WriteLine("error: ReportPurchase: no GameData object");
		}
	}

	/// <summary>Local paths and file: URLs only; done from the next frame on; texture never null.</summary>
	public class WWW
	{
		readonly int frame;
		readonly byte[] data;
		Texture2D tex;
		public string url { get; }
		public WWW(string url)
		{
			this.url = url;
			frame = Time.frameCount;
			string path = url ?? "";
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
			else if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(5));
			try { if (path.Length > 0 && File.Exists(path)) data = File.ReadAllBytes(path); } catch (Exception) { }
		}
		public bool isDone => Time.frameCount > frame;
		public Texture2D texture
		{
			get
			{
				if (tex == null) tex = new Texture2D(8, 8) { name = url ?? "" };
				if (isDone && data != null && tex.data == null) tex.LoadImage(data);
				return tex;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
		/// <summary>
		/// Empty in this stub, whereas Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
