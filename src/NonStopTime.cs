/*
 * Tracks real-time frame deltas that ignore Time.timeScale, and deltaTime reports zero while
 * paused.
 */
using UnityEngine;

public class NonStopTime : AutoSingletonBehaviour<NonStopTime>
{
	private bool m_paused;
	
	public static bool Paused
	{
		get { return instance.m_paused; }
		set { instance.m_paused = value; }
	}
	
	public static float deltaTime
    {
		get
		{
			NonStopTime time = instance;
			
			if (time.m_paused)
			{
				return 0.0f;
			}
			
			return time.m_gameDeltaTime;
		}
    }

	private float m_gameDeltaTime;
	private float m_lastTimeSinceStartup;
	
	private void Update()
	{
		// m_lastTimeSinceStartup starts at zero, so the first delta equals the whole time since
		// startup.
		m_gameDeltaTime = Time.realtimeSinceStartup - m_lastTimeSinceStartup;
		m_lastTimeSinceStartup = Time.realtimeSinceStartup;
	}
}
