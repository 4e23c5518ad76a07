/*
 * Holds inspector-set events grouped by clip name. Start converts each event's time to seconds and
 * fills in default receivers, and GetEventsForClip then hands the arrays to callers. Sound events
 * are sent back to this object's PlaySound, which forwards to SoundController when it has an
 * instance.
 */
using UnityEngine;
using System;

public class AnimationEventController : MonoBehaviour
{
	[SerializeField]
	private Animation subject;
	
	private Animation _animation;
	
	[Serializable]
	public class AddedAnimationEvent
	{
		public enum AddedEventType
		{
			SoundEffect,
			FunctionCall
		}
		
		public AddedEventType eventType;
		public float eventTime;
		public string stringParameter;
		
		public string functionName;
		public GameObject targetObject;
		
		public void FireEvent()
		{
			if (targetObject != null && functionName != string.Empty)
			{
				// DontRequireReceiver makes a target without a method of that name ignore the
				// message instead of logging an error.
				targetObject.SendMessage(functionName, stringParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	[Serializable]
	public class AnimationEventGroup
	{
		public string clipName;
		public AddedAnimationEvent[] events;
	}
	
	[SerializeField]
	private AnimationEventGroup[] _eventGroups;
	
	void Awake ()
	{
		_animation = subject;
	}
	
	// Use this for initialization
	void Start ()
	{
		foreach (AnimationEventGroup group in _eventGroups)
		{
			AnimationClip clip = _animation.GetClip(group.clipName);
			
			if (clip == null)
			{
				DebugUtils.LogWarning("Unable to find animation clip named: " + group.clipName);
				continue;
			}
			
			foreach (AddedAnimationEvent addedEvent in group.events)
			{
				int frame = Mathf.FloorToInt(addedEvent.eventTime);
				float offset = (addedEvent.eventTime - frame) * 100;				
				// The whole part is kept and the two decimal digits are read as frames divided by
				// frameRate, e.g. 1.5 at 25 fps gives 1 + 50/25 = 3. The field is overwritten, so
				// a second pass would convert it again.
				addedEvent.eventTime = frame + offset / clip.frameRate;
				
				//convert Play Sound into Animation Event
				if (addedEvent.eventType == AddedAnimationEvent.AddedEventType.SoundEffect)
				{
					// Sound events always call PlaySound, with stringParameter as the sound name,
					// whatever functionName was set to.
					addedEvent.functionName = "PlaySound";
				}
				
				// default to play sound
				if (addedEvent.targetObject == null)
				{
					// This GameObject is the default because PlaySound is defined here.
					addedEvent.targetObject = gameObject;
				}
			}
		}
	}
	
	public AddedAnimationEvent[] GetEventsForClip(string clipName)
	{
		foreach (AnimationEventGroup group in _eventGroups)
		{
			if (group.clipName == clipName)
			{
				// The first group with a matching clip name wins. Null is returned when none
				// matches.
				return group.events;
			}
		}
		
		return null;
	}
	
	public void PlaySound (string soundEvent)
	{
		if (SoundController.hasInstance == true)
		{
			SoundController.FireEvent(soundEvent);
		}
	}
}
