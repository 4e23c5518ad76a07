using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// Numbered save slots, each kept in PlayerPrefs as one JSON string. An object is written as
	/// its instance fields by name, public and private, with nested objects, arrays and lists. A
	/// slot whose text is not a JSON object counts as unused and loads as null; a field whose
	/// value does not fit keeps its default.
	/// </summary>
	public static class SaveSystem
	{
		static string Key(int slot)
		{
			return "SaveSlot" + slot;
		}

		public static bool SaveSlotUsed(int slot)
		{
			return Parse(slot) != null;
		}

		/// <summary>
		/// Null for an empty or unreadable slot. Types without a public constructor are made
		/// through their private one.
		/// </summary>
		public static T LoadGameData<T>(int slot) where T : class
		{
			JsonDocument doc = Parse(slot);
			if (doc == null) return null;
			using (doc)
			{
				return (T)ReadValue(doc.RootElement, typeof(T));
			}
		}

		public static void SaveGameData<T>(int slot, T data) where T : class
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream))
			{
				WriteValue(writer, data, typeof(T));
			}
			PlayerPrefs.SetString(Key(slot), Encoding.UTF8.GetString(stream.ToArray()));
			PlayerPrefs.Save();
		}

		static JsonDocument Parse(int slot)
		{
			if (!PlayerPrefs.HasKey(Key(slot))) return null;
			try
			{
				JsonDocument doc = JsonDocument.Parse(PlayerPrefs.GetString(Key(slot)));
				if (doc.RootElement.ValueKind == JsonValueKind.Object) return doc;
				doc.Dispose();
			}
			catch (Exception e)
			{
				Debug.LogWarning("Save slot " + slot + " is unreadable: " + e.Message);
			}
			return null;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
						continue;
					yield return field;
				}
			}
		}

		static Type ListElementType(Type type)
		{
			if (type.IsArray) return type.GetElementType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
			return null;
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type)
		{
			if (value == null) { writer.WriteNullValue(); return; }

			Type elementType = ListElementType(type);
			if (type == typeof(string)) writer.WriteStringValue((string)value);
			else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
			else if (type.IsEnum) writer.WriteNumberValue(Convert.ToInt64(value));
			else if (type == typeof(float)) writer.WriteNumberValue((float)value);
			else if (type == typeof(double)) writer.WriteNumberValue((double)value);
			else if (type == typeof(ulong)) writer.WriteNumberValue((ulong)value);
			else if (type.IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value));
			else if (elementType != null)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value) WriteValue(writer, item, elementType);
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStartObject();
				foreach (FieldInfo field in Fields(type))
				{
					writer.WritePropertyName(field.Name);
					WriteValue(writer, field.GetValue(value), field.FieldType);
				}
				writer.WriteEndObject();
			}
		}

		static object ReadValue(JsonElement element, Type type)
		{
			if (element.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;

			Type elementType = ListElementType(type);
			if (type == typeof(string)) return element.GetString();
			if (type == typeof(bool)) return element.GetBoolean();
			if (type.IsEnum) return Enum.ToObject(type, element.GetInt64());
			if (type == typeof(long)) return element.GetInt64();
			if (type == typeof(ulong)) return element.GetUInt64();
			if (type.IsPrimitive) return Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
			if (elementType != null)
			{
				int count = element.GetArrayLength();
				IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
				int i = 0;
				foreach (JsonElement item in element.EnumerateArray())
				{
					object read = ReadOrDefault(item, elementType);
					if (type.IsArray) list[i++] = read;
					else list.Add(read);
				}
				return list;
			}

			if (element.ValueKind != JsonValueKind.Object) throw new FormatException("Expected an object for " + type.Name);
			object obj = Activator.CreateInstance(type, true);
			foreach (FieldInfo field in Fields(type))
			{
				JsonElement fieldElement;
				if (!element.TryGetProperty(field.Name, out fieldElement)) continue;
				try
				{
					field.SetValue(obj, ReadValue(fieldElement, field.FieldType));
				}
				catch (Exception e)
				{
					Debug.LogWarning("Save field " + type.Name + "." + field.Name + " unreadable: " + e.Message);
				}
			}
			return obj;
		}

		// An array item that does not fit becomes its type's default.
		static object ReadOrDefault(JsonElement element, Type type)
		{
			try
			{
				return ReadValue(element, type);
			}
			catch (Exception)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
		}
	}
}
