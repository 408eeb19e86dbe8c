// Stand-in for Facebook's graph server, behind the FB stand-in. The graph (app id, the player, friends with
// pictures and scores, app requests to the player) is read once from a JSON data file: env var
// FACEBOOK_GRAPH_FILE if set, else graph.json next to the assembly. Changes are kept in memory for the process.
// Pictures are files beside the data file, answered as file: URLs (the WWW stand-in reads them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Facebook;

static class GraphServer
{
	static JsonObject graph;
	static string folder;
	static int sentCount;
	static readonly JsonSerializerOptions Out = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static void Load()
	{
		if (graph != null) return;
		string path = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_FILE");
		if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "graph.json");
		if (!File.Exists(path)) throw new FileNotFoundException("facebook graph data file not found: " + path, path);
		graph = JsonNode.Parse(File.ReadAllText(path)).AsObject();
		folder = Path.GetDirectoryName(Path.GetFullPath(path));
		graph["friends"] ??= new JsonArray();
		graph["requests"] ??= new JsonArray();
		graph["player"]["permissions"] ??= new JsonArray();
	}

	static JsonObject Player { get { Load(); return graph["player"].AsObject(); } }
	static JsonArray Friends { get { Load(); return graph["friends"].AsArray(); } }
	static JsonArray AppRequests { get { Load(); return graph["requests"].AsArray(); } }
	static IEnumerable<JsonObject> People { get { return new[] { Player }.Concat(Friends.Select(f => f.AsObject())); } }

	public static string AppId { get { Load(); return (string)graph["appId"]; } }

	static string S(JsonNode n, string key) { return (string)n[key]; }
	static string Pic(JsonNode p) { return new Uri(Path.Combine(folder, S(p, "pic"))).AbsoluteUri; }
	static int Score(JsonNode p) { return p["score"] == null ? 0 : (int)p["score"]; }
	static string Json(JsonNode n) { return n.ToJsonString(Out); }
	static JsonArray JArr(IEnumerable<JsonNode> items) { return new JsonArray(items.ToArray()); }
	static JsonObject Person(string id)
	{
		JsonObject p = People.FirstOrDefault(x => S(x, "id") == id);
		return new JsonObject { ["id"] = id, ["name"] = p == null ? "" : S(p, "name") };
	}

	public static string LoginText()
	{
		return Json(new JsonObject { ["user_id"] = S(Player, "id"),
			["granted_permissions"] = JArr(Player["permissions"].AsArray().Select(x => (JsonNode)(string)x)) });
	}

	/// <summary>
	/// Request ids come from a counter that starts at 800001 in each run. The real service issues
	/// its own ids.
	/// </summary>
	public static string NewRequestId() { return (800001 + sentCount++).ToString(); }

	public static string RequestSentText(string id, string[] to)
	{
		return Json(new JsonObject { ["request"] = id, ["to"] = JArr(to.Select(x => (JsonNode)x)) });
	}

	public static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> form)
	{
		string q = query.TrimStart('/');
		int mark = q.IndexOf('?');
		string path = mark < 0 ? q : q.Substring(0, mark);
		string answer = null;

		if (method == HttpMethod.GET && path == "me")
			answer = Json(new JsonObject { ["id"] = S(Player, "id"), ["name"] = S(Player, "name"),
				["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = Pic(Player) } } });
		else if (method == HttpMethod.GET && path == "me/permissions")
			answer = Json(new JsonObject { ["data"] = JArr(Player["permissions"].AsArray().Select(x =>
				(JsonNode)new JsonObject { ["permission"] = (string)x, ["status"] = "granted" })) });
		else if (method == HttpMethod.GET && path == AppId + "/scores")
			answer = Json(new JsonObject { ["data"] = JArr(People.OrderByDescending(Score).Select(p =>
				(JsonNode)new JsonObject { ["user"] = Person(S(p, "id")), ["score"] = Score(p) })) });
		else if (method == HttpMethod.POST && path == "me/scores" && form != null && form.ContainsKey("score"))
		{
			int score;
			if (int.TryParse(form["score"], out score)) { Player["score"] = score; answer = "true"; }
		}
		else if (method == HttpMethod.GET && path == "fql" && form != null && form.ContainsKey("q"))
		{
			// The FQL text is not parsed: every double-quoted string in it counts as a uid,
			// whatever the query asks. The real FQL service parsed and ran the query.
			HashSet<string> uids = new HashSet<string>(Regex.Matches(form["q"], "\"([^\"]*)\"").Select(m => m.Groups[1].Value));
			answer = Json(new JsonObject { ["data"] = JArr(People.Where(p => uids.Contains(S(p, "id"))).Select(p =>
				(JsonNode)new JsonObject { ["uid"] = S(p, "id"), ["pic"] = Pic(p) })) });
		}
		else if (method == HttpMethod.GET && path == "me/apprequests")
			answer = Json(new JsonObject { ["data"] = JArr(AppRequests.Select(r => (JsonNode)new JsonObject {
				["id"] = S(r, "id"),
				["to"] = Person(S(Player, "id")),
				["from"] = Person(S(r, "from")),
				["data"] = "{\"requestType\":" + (int)r["requestType"] + ",\"characterIndex\":" + (int)r["characterIndex"] + "}",
				["message"] = S(r, "message") })) });
		else if (method == HttpMethod.DELETE && path.Length > 0 && path.IndexOf('/') < 0)
		{
			JsonNode r = AppRequests.FirstOrDefault(x => S(x, "id") == path);
			if (r != null) { AppRequests.Remove(r); answer = "true"; }
			else return new FBResult("", "unknown object: " + path);
		}

		// Any path or method not matched above gets an error result here. The real graph API
		// answers far more queries.
		return answer == null ? new FBResult("", "unsupported query: " + method + " " + query) : new FBResult(answer);
	}
}
