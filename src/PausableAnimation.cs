using UnityEngine;
using System.Collections.Generic;

public class PausableAnimation : MonoBehaviour 
{
	private Animation _animation;
	
	/// <summary>
	/// Base speed per state name, before GameTime.timeScale is applied.
	/// </summary>
	private Dictionary<string, float> _animationStateSpeeds;
	
	#region Public Interface
	
	public Animation animation
	{
		get { return _animation; }
	}
	
	#endregion
	
	#region Private Methods
	
	private void Awake()
	{
		_animation = GetComponent<Animation>();
		
		// create our list that will house the speeds of each animation state
		_animationStateSpeeds = new Dictionary<string, float>();
	}
	
	private void Update()
	{
		foreach (AnimationState animState in _animation)
		{
			// States without a stored speed run at the game time scale alone.
			float setSpeed = 1.0f;
			
			if (_animationStateSpeeds.ContainsKey(animState.name))
			{
				setSpeed = _animationStateSpeeds[animState.name];
			}
			
			// Rewritten every frame, so speeds set directly on the Animation are overwritten; use
			// SetSpeed instead.
			animState.speed = setSpeed * GameTime.timeScale;
		}
	}
	
	/// <summary>
	/// Only stores keys naming a state on this Animation; unknown keys log a warning and are
	/// dropped.
	/// </summary>
	public void SetSpeed(string key, float speed)
	{
		// make sure that we are tracking this animation state
		if (_animationStateSpeeds.ContainsKey(key))
		{
			_animationStateSpeeds[key] = speed;
		}
		else
		{
			// add the animation speed to our list if found
			var animStateFound = false;
			foreach (AnimationState animState in _animation)
			{
				if (animState.name == key)
				{
					animStateFound = true;
					_animationStateSpeeds.Add(key, speed);
					break;
				}					
			}
			
			if (!animStateFound)
			{
				DebugUtils.LogWarning("Animation state key not found");
			}
		}		
	}
	
	/// <summary>
	/// Reading a known state caches a speed of 1 for it; unknown keys warn and return 1 without
	/// caching.
	/// </summary>
	public float GetSpeed(string key)
	{	
		if (!_animationStateSpeeds.ContainsKey(key))
		{
			// make sure we've added the speed already, if not, then warn
			var animStateFound = false;			
			foreach (AnimationState animState in _animation)
			{
				if (animState.name == key)
				{
					animStateFound = true;
					_animationStateSpeeds.Add(key, 1.0f);
					break;
				}					
			}
			
			if (!animStateFound)
			{
				DebugUtils.LogWarning("Animation state key not found");
				return 1.0f;
			}
		}
		
		return _animationStateSpeeds[key];	
	}
	
	#endregion
}
