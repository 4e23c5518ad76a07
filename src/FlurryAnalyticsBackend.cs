/// <summary>
/// Analytics backend over Flurry's Android plugin: a session per view (the game logs no events).
/// </summary>
public class FlurryAnalyticsBackend : AnalyticsBackend
{
	private string _apiKey;

	/// <summary>
	/// Private, so Init is the only way to make one, and it also registers it.
	/// </summary>
	private FlurryAnalyticsBackend(string apiKey)
	{
		_apiKey = apiKey;
		DebugUtils.Log("Created Flurry Analytics Backend");
	}

	public static void Init(string apiKey)
	{
		Analytics.RegisterBackend(new FlurryAnalyticsBackend(apiKey));
	}

	public override void StartView()
	{
		FlurryAndroid.onStartSession(_apiKey);
	}

	public override void EndView()
	{
		FlurryAndroid.onEndSession();
	}
}
