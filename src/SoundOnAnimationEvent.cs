/*
 * Passes an animation event's string argument on to SoundController.FireEvent as the event name.
 */
using UnityEngine;

public class SoundOnAnimationEvent : MonoBehaviour
{
	public void FireSoundEvent (string eventName)
	{
		SoundController.FireEvent(eventName);
	}
}
