/*
 * Plays a legacy animation clip on real time rather than scaled game time, so it keeps moving when
 * Time.timeScale is zero. LateUpdate advances a private clock from realtimeSinceStartup and
 * samples the clip at that time.
 */
using UnityEngine;

public class RealTimeAnimation : MonoBehaviour
{
	[SerializeField]
	private string _animationName = string.Empty;
	[SerializeField]
	private bool _looped = true;
	[SerializeField]
	private bool _playOnStart = true;
	
	private float _time = 0;
	private bool _isPlaying = false;
	
	private float _lastRealtime;
	
	void Awake ()
	{
		// Automatic playback is turned off so the component never advances clips on its own.
		animation.playAutomatically = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		_lastRealtime = Time.realtimeSinceStartup;
		
		if (_playOnStart)
		{
			Play(_animationName, _looped);
		}
	}
	
	public void Play (string name, bool looped)
	{
		_animationName = name;
		_looped = looped;
		
		_isPlaying = true;
		_time = 0;
		_lastRealtime = Time.realtimeSinceStartup;
		
		animation.Stop();
		
		foreach (AnimationState state in animation)
		{
			// Only the requested state stays enabled, so Sample poses just that clip.
			state.enabled = state.name == name;
		}
	}
	
	public void Play ()
	{
		Play(_animationName, _looped);
	}
	
	public void Stop ()
	{
		_isPlaying = false;
	}
	
	void LateUpdate ()
	{
		if (_isPlaying)
		{
			float deltaTime = Time.realtimeSinceStartup - _lastRealtime;
			_lastRealtime = Time.realtimeSinceStartup;
			
			AnimationState state = animation[_animationName];
			
			_time += deltaTime;
			
			// A looping clip snaps back to 0 and drops the overshoot. A non-looping clip holds its
			// last frame but is still sampled every frame.
			if (_time > state.length)
			{
				if (_looped)
				{
					_time = 0.0f;
				}
				else
				{
					_time = state.length;
				}
			}
			
			state.time = _time;
			animation.Sample();
		}
	}
}
