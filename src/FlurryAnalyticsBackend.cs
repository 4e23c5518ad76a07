using System.Collections.Generic;

/// <summary>
/// Analytics backend over Flurry's Android plugin: a session per view, and every hook logged as a
/// Flurry event with its details as parameters.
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

	public override void StartGame()
	{
		FlurryAndroid.logEvent("StartGame");
	}

	public override void Event(string eventName, string group = null, bool unique = false)
	{
		if (string.IsNullOrEmpty(group))
		{
			FlurryAndroid.logEvent(eventName);
		}
		else
		{
			var parameters = new Dictionary<string, string>();
			parameters["group"] = group;
			FlurryAndroid.logEvent(eventName, parameters);
		}
	}

	public override void CounterMetric(string eventName, string level, bool unique = false)
	{
		var parameters = new Dictionary<string, string>();
		parameters["level"] = level;
		FlurryAndroid.logEvent(eventName, parameters);
	}

	public override void AverageMetric(string eventName, string level, double value, bool unique = false)
	{
		var parameters = new Dictionary<string, string>();
		parameters["level"] = level;
		parameters["value"] = value.ToString();
		FlurryAndroid.logEvent(eventName, parameters);
	}

	public override void RangedMetric(string eventName, string level, int value, bool unique = false)
	{
		var parameters = new Dictionary<string, string>();
		parameters["level"] = level;
		parameters["value"] = value.ToString();
		FlurryAndroid.logEvent(eventName, parameters);
	}
}
