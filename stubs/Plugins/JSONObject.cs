// Stand-in for the JSONObject plug-in: parses JSON text with System.Text.Json into the same tree.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public long i;
	public bool b;
	public List<string> keys;				// field names of an object, in order
	readonly List<JSONObject> list = new List<JSONObject>();

	// Only the text is used; the depth and strictness settings are accepted for the callers' sake.
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		using (JsonDocument doc = JsonDocument.Parse(str))
		{
			Fill(doc.RootElement);
		}
	}

	JSONObject(JsonElement element)
	{
		Fill(element);
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				long whole;
				i = e.TryGetInt64(out whole) ? whole : (long)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			case JsonValueKind.Object:
				type = Type.OBJECT;
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
		}
	}

	public int Count
	{
		get { return list.Count; }
	}

	public JSONObject this[int index]
	{
		get { return list[index]; }
	}

	// Null when this is not an object or has no such field.
	public JSONObject GetField(string name)
	{
		int index = keys == null ? -1 : keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}
}
