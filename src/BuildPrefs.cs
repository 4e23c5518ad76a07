/*
 * Static read-only front for the BuildConfig asset referenced by the BuildPrefs resource. Each
 * getter loads or reuses that resource and forwards to the current config. When the resource or
 * its config is missing, HasKey reports false and the getters return the caller's default.
 */
using UnityEngine;

public class BuildPrefs : ScriptableObjectSingleton<BuildPrefs> 
{
	[SerializeField]
	private BuildConfig _currentConfig;

	////

	public static bool HasKey(string key)
	{
		// A failed load leaves instance null, so every call retries the load and logs another
		// error.
		if (BuildPrefs.instance != null && BuildPrefs.instance._currentConfig != null)
		{
			return BuildPrefs.instance._currentConfig.HasKey(key);
		}

		return false;
	}

	public static bool GetBool(string key, bool defaultValue = false)
	{
		if (BuildPrefs.instance != null && BuildPrefs.instance._currentConfig != null)
		{
			return BuildPrefs.instance._currentConfig.GetBool(key, defaultValue);
		}

		return defaultValue;
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		if (BuildPrefs.instance != null && BuildPrefs.instance._currentConfig != null)
		{
			return BuildPrefs.instance._currentConfig.GetInt(key, defaultValue);
		}

		return defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		if (BuildPrefs.instance != null && BuildPrefs.instance._currentConfig != null)
		{
			return BuildPrefs.instance._currentConfig.GetFloat(key, defaultValue);
		}
		
		return defaultValue;
	}

	public static string GetString(string key, string defaultValue = "")
	{
		if (BuildPrefs.instance != null && BuildPrefs.instance._currentConfig != null)
		{
			return BuildPrefs.instance._currentConfig.GetString(key, defaultValue);
		}

		return defaultValue;
	}
}
