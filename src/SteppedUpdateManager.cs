/*
 * Singleton that runs registered callbacks in steps. Each runtime type gets one SteppedCollection
 * for Update and one for LateUpdate, and the matching Unity callback executes each collection once
 * per frame. Registering a callback again under the same type and list moves it to the new frame
 * count instead of duplicating it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Stepped;

#pragma warning disable 0168
#pragma warning disable 0219

public class SteppedUpdateManager : SingletonBehaviour<SteppedUpdateManager>
{
	private Dictionary<Type, SteppedCollection> _registeredCollections = new Dictionary<Type, SteppedCollection>();

	#region Public Interface

	public void RegisterSteppedUpdate(Type type, SteppedUpdateFunction function, float framesBetweenUpdates, bool useGameTime = false)
	{
		RegisterSteppedFunction(type, function, framesBetweenUpdates, UpdateType.Update, useGameTime);
	}

	private Dictionary<Type, SteppedCollection> _registeredLateCollections = new Dictionary<Type, SteppedCollection>();
	
	public void RegisterSteppedLateUpdate(Type type, SteppedUpdateFunction function, float framesBetweenUpdates, bool useGameTime = false)
	{
		RegisterSteppedFunction(type, function, framesBetweenUpdates, UpdateType.LateUpdate, useGameTime);
	}
	
	private void RegisterSteppedFunction(Type type, SteppedUpdateFunction function, float framesBetweenUpdates, UpdateType updateType, bool useGameTime = false)
	{
		SteppedCollection collection = null;
		
		Dictionary<Type, SteppedCollection> dictToUse = _registeredCollections;
		
		if (updateType == UpdateType.LateUpdate)
		{
			dictToUse = _registeredLateCollections;
		}
		
		// The collection is created on the first use of a type and kept afterwards, even once it
		// is empty.
		if (!dictToUse.ContainsKey(type))
		{
			// if not - create a new collection
			collection = new SteppedCollection();
			dictToUse.Add(type, collection);
		}
		
		collection = dictToUse[type];
		
		collection.Add(type, function, framesBetweenUpdates, useGameTime);
	}

	/// <summary>
	/// Removes the callback from both the Update and LateUpdate lists, since callers do not say
	/// which one they used; an unknown type or callback changes nothing.
	/// </summary>
	public void UnregisterSteppedUpdate(Type type, SteppedUpdateFunction function)
	{		
		if (_registeredCollections.ContainsKey(type))
		{
			_registeredCollections[type].RemoveFunction(function);
		}
		
		if (_registeredLateCollections.ContainsKey(type))
		{
			_registeredLateCollections[type].RemoveFunction(function);
		}	
	}

	#endregion

	#region Private Methods
	
	public void Update()
	{
		foreach (KeyValuePair<Type, SteppedCollection> entry in _registeredCollections)
		{
			entry.Value.ExecuteSteppedUpdate();
		}
	}
	
	public void LateUpdate()
	{
		foreach (KeyValuePair<Type, SteppedCollection> entry in _registeredLateCollections)
		{
			entry.Value.ExecuteSteppedUpdate();
		}
	}
	#endregion
}
