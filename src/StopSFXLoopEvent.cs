/*
 * Stops the looping sound whose channel is stored under the given id, then drops that entry;
 * unknown ids only log a warning.
 */
using UnityEngine;

public class StopSFXLoopEvent : SoundEvent {
	
	override public int FireEvent( int id ){
		if ( SoundManager.hasInstance ) {
			AudioChannel channel = null;
			if ( _channelRefs.ContainsKey( id ) ) {
				channel = _channelRefs[ id ];
				_channelRefs.Remove( id );
			}
			
			if ( channel != null ) {
				SoundManager.instance.StopChannel( channel );
			} else {
				Debug.LogWarning( "Trying to stop a SFX loop that hasn't been stored: " + name );
			}
		}		
		return -1;
	}
}
