/*
 * Asset holding string key/value pairs that typed getters and setters read and write. Each value
 * is stored as text: setters find or append the entry and store the ToString output. Getters
 * search the list linearly and parse the text, returning the default only when the key is absent.
 * If two entries share a key, the first one in the list wins, and DeleteKey removes only that one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildConfig : ScriptableObject
{
	[Serializable]
	public class Item
	{
		public string key;
		public string val;
	}
	
	[SerializeField]
	private List<Item> _items;

	////

	private Item GetItem(string key)
	{
		foreach (var item in _items)
		{
			if (item.key == key) return item;
		}

		return null;
	}

	private Item GetOrCreateItem(string key)
	{
		var item = GetItem(key);
		if (item == null)
		{
			item = new Item();
			item.key = key;

			_items.Add(item);
		}

		return item;
	}
	
	public bool HasKey(string key)
	{
		return (GetItem(key) != null);
	}

	public void DeleteKey(string key)
	{
		var item = GetItem(key);
		if (item != null) _items.Remove(item);
	}

	////

	public bool GetBool(string key, bool defaultValue = false)
	{
		var item = GetItem(key);
		bool val = defaultValue;
		// When the text fails to parse, TryParse still overwrites val with false, so an entry
		// holding "yes" returns false even if defaultValue is true.
		if (item != null) bool.TryParse(item.val, out val);

		return val;
	}

	public void SetBool(string key, bool val)
	{
		var item = GetOrCreateItem(key);
		item.val = val.ToString();
	}

	////
	
	public int GetInt(string key, int defaultValue = 0)
	{
		var item = GetItem(key);
		int val = defaultValue;
		if (item != null) int.TryParse(item.val, out val);
		
		return val;
	}
	
	public void SetInt(string key, int val)
	{
		var item = GetOrCreateItem(key);
		item.val = val.ToString();
	}

	////
	
	public float GetFloat(string key, float defaultValue = 0f)
	{
		var item = GetItem(key);
		float val = defaultValue;
		if (item != null) float.TryParse(item.val, out val);
		
		return val;
	}
	
	public void SetFloat(string key, float val)
	{
		var item = GetOrCreateItem(key);
		item.val = val.ToString();
	}

	////
	
	public string GetString(string key, string defaultValue = "")
	{
		var item = GetItem(key);
		string val = defaultValue;
		if (item != null) val = item.val;

		return val;
	}
	
	public void SetString(string key, string val)
	{
		var item = GetOrCreateItem(key);
		item.val = val;
	}
}
