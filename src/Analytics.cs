/*
 * Fans analytics calls out to every registered AnalyticsBackend through a singleton component that
 * creates itself. Each static method fetches the instance, which is built on first use, and
 * forwards the call to the backends in registration order. Backends get StartView when they are
 * registered and again when the application resumes. On pause they are flushed and then get
 * EndView. ClearBackends ends the view of all backends before dropping them, and does nothing when
 * no instance exists yet.
 */
using UnityEngine;
using System.Collections.Generic;

//Analytics class offers static methods to create analytics events.

public class Analytics : AutoSingletonBehaviour<Analytics>
{
    private List<AnalyticsBackend> _backends = new List<AnalyticsBackend>();


	public override void Awake()
	{
		base.Awake();
		// Base Awake destroys a duplicate's game object, but the duplicate still finishes this
		// method. So only the registered instance sets up the list and survives scene loads.
		if( this == Analytics.instance)
		{
			_backends = new List<AnalyticsBackend>();

			// When the object is created through instance, its parent is the shared _Singletons
			// host, and marking the parent keeps the whole host across scene loads.
			DontDestroyOnLoad(gameObject.transform.parent.gameObject);
			DontDestroyOnLoad(gameObject);
		}
	}


    public static void RegisterBackend(AnalyticsBackend backend)
    {
        instance._backends.Add(backend);
        // Only the new backend is told to start, so a late registration still begins its view.
        backend.StartView();
    }

    public static void ClearBackends()
    {
		// Checking hasInstance first avoids building a singleton just to clear it.
		if(hasInstance)
		{
	        EndView();
	        instance._backends.Clear();
		}
    }

    public static void StartGame()
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.StartGame();});
    }

    public static void Event(string eventName, string group = "", bool unique = false)
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.Event(eventName, group, unique); });
    }

    public static void CounterMetric(string eventName, string level, bool unique = false)
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.CounterMetric(eventName, level, unique); });
    }

    public static void AverageMetric(string eventName, string level, double value, bool unique = false)
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.AverageMetric(eventName, level, value, unique); });
    }

    public static void RangedMetric(string eventName, string level, int value, bool unique = false)
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.RangedMetric(eventName, level, value, unique); });
    }

    public static void Flush()
    {
        instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.Flush(); });
    }

	private static void StartView()
	{
		instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.StartView();});
	}

	private static void EndView()
	{
		instance._backends.ForEach(delegate (AnalyticsBackend backend) { backend.EndView();});
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Flush is sent before EndView, so each backend sees its flush while its view is still
			// open.
			Flush();
			EndView();
		}
		else
		{
			StartView();
		}
	}
}
