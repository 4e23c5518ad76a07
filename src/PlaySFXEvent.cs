/*
 * Plays a one-shot sound effect at a random pitch within the event's range, and stores its channel
 * under a new id so later events can find it.
 */
using System;
using UnityEngine;

public class PlaySFXEvent : SFXEvent {
	
	override public int FireEvent( int id ){
		
		// A library replaces the clip, looked up by name.
		if( library != null ) {
			clip = library.GetSoundFromLibrary( soundName );
		}
		
		if ( clip != null && SoundManager.hasInstance ) {
			float pitch = UnityEngine.Random.Range( minMaxPitchRange.x, minMaxPitchRange.y );
			AudioChannel channel = SoundManager.instance.PlaySoundAt( clip, Vector3.zero, volume, pitch, false );
			id = SoundEvent.GetSoundID();
			_channelRefs.Add( id, channel );
			return id;
		} else {
			Debug.LogWarning( "Warning: Couldn't find sound - " + soundName );
		}
		return -1;
	}
}
