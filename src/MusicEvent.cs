/*
 * Base for music events that adds fade time, start and end volume and looping, read from XML
 * attributes after the base event's own attributes.
 */
using System.Xml;
using System;
using System.Globalization;
using UnityEngine;

public abstract class MusicEvent : SoundEvent{
	public float fadeTime = 1.0f;
	public Vector2 startEndVolume = new Vector2( 0.0f, 1.0f ); //x: start, y: end
	public bool loop = true;

	protected override void DeserializeAttribute( XmlAttribute attr ) {
		base.DeserializeAttribute( attr );
		switch ( attr.Name ) {
		case "fadeTime":
			fadeTime = Convert.ToSingle( attr.Value, CultureInfo.InvariantCulture );
			break;
			
		case "startEndVolume":
			var values = GetFloatValues( attr.Value );
			// Any other value count leaves both volumes unchanged.
			if ( values.Length == 2 ) {
				startEndVolume.x = values[0];
				startEndVolume.y = values[1];
			}
			
			break;
			
		case "loop":
			loop = Convert.ToBoolean( attr.Value );
			break;
		}
	}
}
