/*
 * Plays a random event from a list whenever a timer expires, advancing the timer only while the
 * game is Running.
 */
using UnityEngine;

public class AmbientSounds : MonoBehaviour
{
	[SerializeField] private float _timeBetweenSounds;
	[SerializeField] private string[] _soundEvents;
	
	private Framework.GameTimer _timer;

	// Use this for initialization
	private void Start ()
	{
		_timer = new Framework.GameTimer(_timeBetweenSounds);
		_timer.StartTimer();
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (GameController.instance.stateMachine.state == GameController.State.Running)
		{
			_timer.Update(Time.deltaTime);
			if (_timer.hasFinished)
			{
				if (_soundEvents.Length > 0)
				{
					SoundController.FireEvent(_soundEvents[Random.Range(0, _soundEvents.Length)]);
				}
				// The next wait is within 25% of the base, e.g. a base of 4 gives 3 to 5 seconds;
				// the timer restarts even with an empty list.
				_timer.SetTimerLength(Random.Range(_timeBetweenSounds * 0.75f, _timeBetweenSounds * 1.25f));
				_timer.Reset();
			}	
		}
	}
}
