// Stand-in for Prime31's TwitterAndroid (the Twitter sign-in service is not reached): login fails
// unless a test sets testLoginSucceeds; posted statuses are recorded in postedUpdates.
using System.Collections.Generic;
using UnityEngine;

public static class TwitterAndroid
{
	// Test-only: makes showLoginDialog log in.
	public static bool testLoginSucceeds;
	public static List<string> postedUpdates = new List<string>();

	private static bool _loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return _loggedIn;
	}

	public static void showLoginDialog()
	{
		bool success = testLoginSucceeds;
		Debug.Log("Twitter: login " + (success ? "succeeded (test)" : "failed"));
		StandInMessenger.Post(() =>
		{
			_loggedIn = success;
			if (success)
				TwitterAndroidManager.loginDidSucceed("player");
			else
				TwitterAndroidManager.loginDidFail("Twitter is not reachable");
		});
	}

	public static void postUpdate(string status)
	{
		postedUpdates.Add(status);
		Debug.Log("Twitter: posted \"" + status + "\"");
	}
}
