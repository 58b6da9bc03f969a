// Replacement for the SimpleJSON library: only the members GameManager calls, parsing handed to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		// Empty text (e.g. a failed download) gives an empty node; malformed JSON throws.
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(string.IsNullOrWhiteSpace(aJSON) ? null : JsonNode.Parse(aJSON));
		}
	}

	// A missing key gives a node holding nothing: it enumerates as an empty array and casts to a null string.
	public class JSONNode
	{
		JsonNode value;

		internal JSONNode(JsonNode value)
		{
			this.value = value;
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonNode child = null;
				if (value is JsonObject obj)
					obj.TryGetPropertyValue(aKey, out child);
				return new JSONNode(child);
			}
		}

		public IEnumerable<JSONNode> AsArray
		{
			get
			{
				if (value is JsonArray arr)
					foreach (JsonNode item in arr)
						yield return new JSONNode(item);
			}
		}

		// Strings come back without quotes; numbers, booleans, objects and arrays as their JSON text.
		public static implicit operator string(JSONNode node)
		{
			if (node == null || node.value == null)
				return null;
			return node.value is JsonValue v && v.TryGetValue(out string s) ? s : node.value.ToJsonString();
		}
	}
}
