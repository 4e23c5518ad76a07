/// <summary>
/// The game's one entry to Twitter, over the Android plugin (the game runs as Android here).
/// Login results arrive through TwitterAndroidManager's events.
/// </summary>
public static class TwitterWrapper
{
	public static void init(string consumerKey, string consumerSecret)
	{
		TwitterAndroid.init(consumerKey, consumerSecret);
	}

	public static bool isLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}

	public static void showLoginDialog()
	{
		TwitterAndroid.showLoginDialog();
	}

	public static void postUpdate(string status)
	{
		TwitterAndroid.postUpdate(status);
	}
}
