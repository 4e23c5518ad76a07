// Stand-in for Prime31's TwitterAndroidManager: the login events TwitterAndroid's stand-in raises.
using System;

public static class TwitterAndroidManager
{
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;

	internal static void loginDidSucceed(string user) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }
	internal static void loginDidFail(string error) { if (loginDidFailEvent != null) loginDidFailEvent(error); }
}
