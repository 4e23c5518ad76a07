/*
 * Starts a looping sound effect at a random pitch in range, storing its channel under a new id
 * that a later event can use.
 */
using System;
using UnityEngine;

public class StartSFXLoopEvent : SFXEvent{
	
	override public int FireEvent( int id ){
		if ( clip != null && SoundManager.hasInstance ) {
			float pitch = UnityEngine.Random.Range( minMaxPitchRange.x, minMaxPitchRange.y );
			AudioChannel channel = SoundManager.instance.PlaySoundAt( clip, Vector3.zero, volume, pitch, true );
			id = SoundEvent.GetSoundID();
			_channelRefs.Add( id, channel );
			return id;
		} else {
			Debug.LogWarning( "Warning: Couldn't find sound - " + soundName );
		}
		return -1;
	}
}
