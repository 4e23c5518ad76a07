/*
 * Fades out the music whose channel is stored under the given id, to a target volume read from
 * XML.
 */
using System.Xml;
using System;
using System.Globalization;
using UnityEngine;

public class StopMusicEvent : MusicEvent{
	
	private float targetVolume = 0;
	
	override protected void DeserializeAttribute( XmlAttribute attr ) {
		base.DeserializeAttribute( attr );
		switch ( attr.Name ) {
		case "targetVolume":
			targetVolume = Convert.ToSingle( attr.Value, CultureInfo.InvariantCulture );
			break;
		}
	}
	
	override public int FireEvent( int id ){
		if ( SoundManager.hasInstance ) {
			AudioChannel channel = null;
			if ( _channelRefs.ContainsKey( id ) ) {
				channel = _channelRefs[ id ];
				// Removing the entry means a second stop with the same id only logs a warning.
				_channelRefs.Remove( id );
			}
			
			if ( channel != null ) {
				SoundManager.instance.FadeMusic( channel, targetVolume, fadeTime, false );
			} else {
				DebugUtils.LogWarning( "Trying to stop music that hasn't been stored: " + name );
			}
		}
		return -1;
	}
}
