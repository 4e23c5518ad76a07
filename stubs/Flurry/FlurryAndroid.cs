// Stand-in for Prime31's FlurryAndroid (the Flurry analytics service): sessions are recorded in a
// public list and printed.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static List<string> sessions = new List<string>();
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
}
