/*
 * Weighted random selection. Items are kept with a running total of their spawnChance. Pick rolls
 * within that total and walks the list until the roll is used up. PickAndRemove also takes out the
 * chosen item and its weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomPicker <T> where T : class, ISpawnChance
{
	private List<T> _items = null;
	
	private float _totalChance = 0;
	
	public RandomPicker ()
	{
		_totalChance = 0;
		_items = new List<T>();
	}
	
	public RandomPicker (IEnumerable<T> startItems)
	{
		_totalChance = 0;
		_items = new List<T>();
		Add(startItems);
	}	
	
	public int Count
	{
		get
		{
			return _items.Count;
		}
	}
	
	public void Add (T item)
	{
		_items.Add (item);
		_totalChance += item.spawnChance;
	}
	
	public void Add (IEnumerable<T> items)
	{
		foreach (T item in items)
		{
			_items.Add (item);
			_totalChance += item.spawnChance;
		}
	}
	
	public T Pick ()
	{
		if (_items.Count == 0)
		{
			DebugUtils.LogWarning("Trying to pick from empty list");
			return null;
		}
		
		// With chances 1 and 3 and a roll of 2.5, the roll falls to 1.5 after the first item and
		// to -1.5 after the second, so the second item is picked.
		float roll = UnityEngine.Random.Range(0, _totalChance);
		
		foreach (T cur in _items)
		{
			roll -= cur.spawnChance;
			
			if (roll <= 0)
			{
				return cur;
			}
		}
		
		// This is reached only if the roll is still above zero after every item, and then the last
		// item is returned.
		return _items[_items.Count - 1];
	}
	
	public T PickAndRemove ()
	{
		T ret = Pick();
		
		if (ret != null)
		{
			_items.Remove(ret);
			_totalChance -= ret.spawnChance;
		}
		
		return ret;
	}
}
