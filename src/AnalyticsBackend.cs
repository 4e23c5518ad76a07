//Abstract class for more detailed analytics events.
//Implement this class to create a specific backend for a service (e.g. Swrve) or MMP (e.g. Tune)

public abstract class AnalyticsBackend
{
	protected AnalyticsBackend ()
	{
	}

	/// <summary>
	/// Every hook is empty, so a backend overrides only the calls its service needs.
	/// </summary>
	public virtual void StartView()
	{
	}

	public virtual void EndView()
	{
	}

	public virtual void StartGame()
	{
	}

	public virtual void Event(string eventName, string group = null, bool unique = false)
	{
	}

	public virtual void CounterMetric(string eventName, string level, bool unique = false)
	{
	}

	public virtual void AverageMetric(string eventName, string level, double value, bool unique = false)
	{
	}

	public virtual void RangedMetric(string eventName, string level, int value, bool unique = false)
	{
	}

	public virtual void Flush()
	{
	}
}
