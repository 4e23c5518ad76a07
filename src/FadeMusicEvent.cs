/*
 * Fades the music channel stored under the given id to a target volume read from XML, and leaves
 * that channel stored so later events can still reach it.
 */
using System.Xml;
using System;
using System.Globalization;
using UnityEngine;

public class FadeMusicEvent : MusicEvent{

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
			}
			
			if ( channel != null ) {
				SoundManager.instance.FadeMusic( channel, targetVolume, fadeTime, true );
			} else {
				Debug.LogWarning( "Trying to fade music that hasn't been stored: " + name );
			}
		}
		// Always returns -1, since fading creates no new sound id.
		return -1;
	}
}
