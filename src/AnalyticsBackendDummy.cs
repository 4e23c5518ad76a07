/*
 * Backend that only writes each analytics call to the debug log. Its constructor is private, so
 * instances come only from Init, which registers them at once. Registration calls StartView, so a
 * "StartView()" line follows the creation message.
 */
using UnityEngine;

public class AnalyticsBackendDummy : AnalyticsBackend
{
	private AnalyticsBackendDummy(string dummyKey)
	{
		DebugUtils.Log("Created Dummy Analytics Backend");
	}
	
	public static void Init(string dummyKey)
	{
		AnalyticsBackendDummy backend = new AnalyticsBackendDummy(dummyKey);
		Analytics.RegisterBackend(backend);
	}
	
	public override void StartView()
	{
		DebugUtils.Log( "AnalyticsBackendDummy: StartView()" );
	}

	public override void EndView()
	{
		DebugUtils.Log( "AnalyticsBackendDummy: EndView()" );
	}

	public override void StartGame()
	{
		DebugUtils.Log( "AnalyticsBackendDummy: StartGame()" );
	}
	
	public override void Event(string eventName, string group = null, bool unique = false)
	{
		// Concatenating a null group gives an empty string, so the log shows nothing after "group:
		// ".
		DebugUtils.Log( "AnalyticsBackendDummy: Event() eventName: " + eventName + " group: " + group + " unique: " + unique );
	}
	
	public override void CounterMetric(string eventName, string level, bool unique = false)
	{
		DebugUtils.Log( "AnalyticsBackendDummy: CounterMetric() eventName: " + eventName + " level: " + level + " unique: " + unique );
	}
	
	public override void AverageMetric(string eventName, string level, double value, bool unique = false)
	{
		// The double is cast to float for printing, so only about seven significant digits show;
		// for example, 3.14159265358 logs as 3.141593.
		DebugUtils.Log( "AnalyticsBackendDummy: AverageMetric() eventName: " + eventName + " value: " + ((float)value) + " unique: " + unique );
	}
	
	public override void RangedMetric(string eventName, string level, int value, bool unique = false)
	{
		DebugUtils.Log( "AnalyticsBackendDummy: RangedMetric() eventName: " + eventName + " value: " + value + " unique: " + unique );
	}
	
	public override void Flush()
	{
		DebugUtils.Log( "AnalyticsBackendDummy: Flush()" );
	}
}
