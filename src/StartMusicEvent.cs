/*
 * Starts music fading from the start to the end volume, and returns a new id under which its
 * channel is stored for later events.
 */
using UnityEngine;

public class StartMusicEvent : MusicEvent {

	override public int FireEvent( int id ){
		if ( clip != null && SoundManager.hasInstance ) {
			AudioChannel channel = SoundManager.instance.PlayMusic( clip, startEndVolume.x, startEndVolume.y, fadeTime, loop );
			id = SoundEvent.GetSoundID();
			_channelRefs.Add( id, channel );
			return id;
		} else {
			Debug.LogWarning( "Warning: Couldn't find sound - " + soundName );
		}
		return -1;
	}
}
