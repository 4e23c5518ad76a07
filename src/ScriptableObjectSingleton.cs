/*
 * Gives lazy access to one T asset loaded from a Resources folder by the type's name. A found
 * asset is cached; a failed load logs an error, returns null and is retried on the next access.
 */
using UnityEngine;

public abstract class ScriptableObjectSingleton<T> : ScriptableObject where T : ScriptableObject
{
	protected static T _instance;

	protected ScriptableObjectSingleton () { }
	
	public static T instance
	{
		get
		{
			if(_instance != null)
			{
				return _instance;
			}

			DebugUtils.Log("Loading " + typeof(T).Name + " from resource folder");
			_instance = Resources.Load(typeof(T).Name, typeof(T)) as T;

			if(_instance == null)	
			{
				DebugUtils.LogError("Error getting the " + typeof(T).Name + " resource");
			}

			return _instance;
		}
	}
}
