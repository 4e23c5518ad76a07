// Stand-in for Prime31's FlurryAndroid (the Flurry analytics service): sessions and events are
// recorded in public lists and printed.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static List<string> sessions = new List<string>();
	public static List<string> events = new List<string>();
	public static bool sessionRunning;

	public static void onStartSession(string apiKey)
	{
		sessionRunning = true;
		sessions.Add(apiKey);
		Debug.Log("Flurry: session started");
	}

	public static void onEndSession()
	{
		sessionRunning = false;
		Debug.Log("Flurry: session ended");
	}

	public static void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string text = eventName;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> p in parameters)
				text += " " + p.Key + "=" + p.Value;
		}
		events.Add(text);
		Debug.Log("Flurry: " + text);
	}
}
