// Stand-in for Facebook's Unity SDK (FB, FBResult, the delegates, Facebook.HttpMethod, Facebook.MiniJSON):
// only the members the game calls. Answers come from GraphServer (stand-in for Facebook's graph server,
// read from graph.json). Every callback runs on a later frame through UnityEngine.Engine.Later, as the SDK's do.
using System;
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text ?? "";
		Error = error;
	}
}

public static class FB
{
	static bool loggedIn;
	static int posts;

	public static bool IsLoggedIn { get { return loggedIn; } }

	public static string AppId { get { return GraphServer.AppId; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		GraphServer.Load();
		UnityEngine.Engine.Later(() => { if (onInitComplete != null) onInitComplete(); });
	}

	// Logs in as the data's player, granting the permissions the data grants.
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		loggedIn = true;
		Answer(callback, new FBResult(GraphServer.LoginText()));
	}

	public static void Logout()
	{
		loggedIn = false;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null,
		Dictionary<string, string> formData = null)
	{
		FBResult result = loggedIn
			? GraphServer.Answer(query, method, formData)
			: new FBResult("", "not logged in");
		Answer(callback, result);
	}

	public static void Feed(string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		// Only printed; the picture URL is never fetched.
		Console.WriteLine("facebook: feed " + linkCaption + " | " + linkDescription);
		Answer(callback, new FBResult("{\"id\":\"post_" + ++posts + "\"}"));
	}

	public static void AppRequest(string message, string filters = "", string[] to = null,
		string title = "", string data = "", FacebookDelegate callback = null)
	{
		string[] ids = to ?? new string[0];
		string id = GraphServer.NewRequestId();
		Console.WriteLine("facebook: apprequest to=" + (to == null ? "all" : string.Join(",", to))
			+ " title=" + title + " message=" + message + " data=" + data);
		Answer(callback, new FBResult(GraphServer.RequestSentText(id, ids)));
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null) UnityEngine.Engine.Later(() => callback(result));
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
	// The SDK's small JSON helper; the game imports the namespace but calls nothing in it.
	public static class Json { }
}
