// Stand-in for the SimpleJSON library: JSON.Parse and JSONNode with only the members the game uses
// (string and int indexers, Count, string cast, AsInt). Parsing is handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		// Text that is not JSON (or null/empty) gives an empty node, as a missing key does.
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text)) return new JSONNode(null);
			try { return new JSONNode(JsonNode.Parse(text)); }
			catch (JsonException) { return new JSONNode(null); }
		}
	}

	public class JSONNode
	{
		readonly JsonNode node;

		public JSONNode(JsonNode node) { this.node = node; }

		// A missing key, or a key asked of something that is not an object, gives an empty node.
		public JSONNode this[string key]
		{
			get
			{
				JsonObject o = node as JsonObject;
				JsonNode child;
				return new JSONNode(o != null && o.TryGetPropertyValue(key, out child) ? child : null);
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				JsonArray a = node as JsonArray;
				return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null);
			}
		}

		public int Count
		{
			get
			{
				if (node is JsonArray) return ((JsonArray)node).Count;
				if (node is JsonObject) return ((JsonObject)node).Count;
				return 0;
			}
		}

		// A string gives its value, a number its text ("1200"), true/false their words,
		// an object or array its JSON text; missing or null gives null.
		public static implicit operator string(JSONNode n)
		{
			if (n == null || n.node == null) return null;
			switch (n.node.GetValueKind())
			{
				case JsonValueKind.String: return n.node.GetValue<string>();
				case JsonValueKind.Null: return null;
				default: return n.node.ToJsonString();
			}
		}

		public int AsInt
		{
			get
			{
				string s = this;
				if (s == null) return 0;
				double d;
				return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}
	}
}
