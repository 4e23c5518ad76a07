// Stand-in for Prime31's MiniJSON: real JSON. jsonDecode gives Hashtable for objects, ArrayList for
// arrays, string, double, bool or null (null for text that is not JSON); jsonEncode writes
// any of these (System.Text.Json).
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		return JsonSerializer.Serialize(json);
	}

	private static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject())
				table[p.Name] = Convert(p.Value);
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray())
				list.Add(Convert(item));
			return list;
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.GetDouble();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}
}
