using System;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// Numbered save slots, each kept in PlayerPrefs as one JSON string of the object's public
	/// fields. A slot whose text is not a JSON object counts as unused and loads as null; an object
	/// whose fields do not fit loads with every field at its default.
	/// </summary>
	public static class SaveSystem
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions
		{
			IncludeFields = true,
			// Saved types may have only a private constructor (SaveSettings.RhinoSave).
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { info => {
				if (info.Kind == JsonTypeInfoKind.Object && info.CreateObject == null)
					info.CreateObject = () => Activator.CreateInstance(info.Type, true);
			} } }
		};

		static string Key(int slot)
		{
			return "SaveSlot" + slot;
		}

		public static bool SaveSlotUsed(int slot)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(PlayerPrefs.GetString(Key(slot))))
					return doc.RootElement.ValueKind == JsonValueKind.Object;
			}
			catch (JsonException)
			{
				return false;
			}
		}

		public static T LoadGameData<T>(int slot) where T : class
		{
			if (!SaveSlotUsed(slot)) return null;
			try
			{
				return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(Key(slot)), _options);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Save slot " + slot + " is unreadable: " + e.Message);
				return (T)Activator.CreateInstance(typeof(T), true);
			}
		}

		public static void SaveGameData<T>(int slot, T data) where T : class
		{
			PlayerPrefs.SetString(Key(slot), JsonSerializer.Serialize(data, _options));
			PlayerPrefs.Save();
		}
	}
}
