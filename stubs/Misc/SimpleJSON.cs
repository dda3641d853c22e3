// Stand-in for SimpleJSON (SimpleJSON): parses JSON into nodes read by key or index, and writes them back.
// The game only imports the namespace; this holds the plain reading and writing members.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string json) { return new JSONNode(JsonNode.Parse(json)); }
	}

	public class JSONNode
	{
		JsonNode node;
		public JSONNode(JsonNode node) { this.node = node; }

		public JSONNode this[string key]
		{
			// A missing key gives null; SimpleJSON gives a placeholder equal to null that adds the
			// key when assigned.
			get { JsonNode n = node is JsonObject o && o.ContainsKey(key) ? o[key] : null; return n == null ? null : new JSONNode(n); }
			set { ((JsonObject)node)[key] = value == null ? null : value.node.DeepClone(); }
		}

		public JSONNode this[int index]
		{
			get { JsonNode n = node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null; return n == null ? null : new JSONNode(n); }
			set { ((JsonArray)node)[index] = value == null ? null : value.node.DeepClone(); }
		}

		public int Count { get { return node is JsonObject o ? o.Count : node is JsonArray a ? a.Count : 0; } }

		public IEnumerable<JSONNode> Children
		{
			get
			{
				if (node is JsonArray a) foreach (JsonNode n in a) yield return new JSONNode(n);
				if (node is JsonObject o) foreach (KeyValuePair<string, JsonNode> p in o) yield return new JSONNode(p.Value);
			}
		}

		public string Value { get { return node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : ToString(); } }
		public int AsInt { get { return (int)AsFloat; } }
		public float AsFloat { get { float f; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; } }
		/// <summary>
		/// Text other than true or false gives false; SimpleJSON gives true for any non-empty text.
		/// </summary>
		public bool AsBool { get { bool b; return bool.TryParse(Value, out b) && b; } }

		/// <summary>Appends to an array, or adds a key to an object.</summary>
		public void Add(JSONNode item) { ((JsonArray)node).Add(item == null ? null : item.node.DeepClone()); }
		public void Add(string key, JSONNode item) { this[key] = item; }

		public override string ToString() { return node == null ? "null" : node.ToJsonString(); }

		public static implicit operator JSONNode(string s) { return new JSONNode(JsonValue.Create(s)); }
		public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }
	}
}
