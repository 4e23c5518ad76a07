namespace Framework
{
	/// <summary>
	/// Counts time given to Update while running; finished once the elapsed time reaches the
	/// length (a zero-length timer is finished at once). A new timer is already running.
	/// </summary>
	public class GameTimer
	{
		private float _length;
		private float _elapsed;
		private bool _running;

		public GameTimer(float length)
		{
			_length = length;
			_running = true;
		}

		public bool running { get { return _running; } }

		public bool hasFinished { get { return _elapsed >= _length; } }

		public void StartTimer()
		{
			_running = true;
		}

		public void StopTimer()
		{
			_running = false;
		}

		/// <summary>
		/// Back to zero elapsed, and running.
		/// </summary>
		public void Reset()
		{
			_elapsed = 0f;
			_running = true;
		}

		public void Update(float timeDelta)
		{
			if (_running) _elapsed += timeDelta;
		}

		public void SetTimerLength(float length)
		{
			_length = length;
		}

		public float GetTimerLength()
		{
			return _length;
		}

		public float GetTimePassed()
		{
			return _elapsed;
		}

		public float GetTimeRemaining()
		{
			return hasFinished ? 0f : _length - _elapsed;
		}
	}
}
