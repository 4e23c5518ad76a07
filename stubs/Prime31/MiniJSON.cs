// Stand-in for Prime31's MiniJSON: real JSON. jsonDecode gives Hashtable for objects, ArrayList for
// arrays, string, double, bool or null (null for text that is not JSON); jsonEncode writes
// dictionaries, lists, strings, numbers, bools and null.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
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
		StringBuilder sb = new StringBuilder();
		Write(sb, json);
		return sb.ToString();
	}

	private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	private static string Quote(string s)
	{
		return JsonSerializer.Serialize(s, _options);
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

	private static void Write(StringBuilder sb, object value)
	{
		if (value == null)
			sb.Append("null");
		else if (value is string || value is char)
			sb.Append(Quote(value.ToString()));
		else if (value is bool)
			sb.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first) sb.Append(',');
				first = false;
				sb.Append(Quote(entry.Key.ToString())).Append(':');
				Write(sb, entry.Value);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first) sb.Append(',');
				first = false;
				Write(sb, item);
			}
			sb.Append(']');
		}
		else if (value is System.IConvertible)
			sb.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		else
			sb.Append(Quote(value.ToString()));
	}
}
