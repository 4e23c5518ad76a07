// Stand-in for Unity's PlayerPrefs: kept in memory, loaded from the JSON file at Host.prefsPath on
// first use, written by Save (and when the host quits).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(Host.prefsPath)) {
					try {
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Host.prefsPath))) {
							foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) s_Values[p.Name] = p.Value.GetInt32();
							foreach (JsonProperty p in doc.RootElement.GetProperty("floats").EnumerateObject()) s_Values[p.Name] = p.Value.GetSingle();
							foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) s_Values[p.Name] = p.Value.GetString();
						}
					}
					catch (System.Exception e) {
						Debug.LogWarning("PlayerPrefs: could not read " + Host.prefsPath + ": " + e.Message);
					}
				}
				return s_Values;
			}
		}

		internal static void Forget() { s_Values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			Dictionary<string, int> ints = new Dictionary<string, int>();
			Dictionary<string, float> floats = new Dictionary<string, float>();
			Dictionary<string, string> strings = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> p in Values) {
				if (p.Value is int) ints[p.Key] = (int)p.Value;
				else if (p.Value is float) floats[p.Key] = (float)p.Value;
				else strings[p.Key] = (string)p.Value;
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(Host.prefsPath));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			var all = new { ints = ints, floats = floats, strings = strings };
			File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
