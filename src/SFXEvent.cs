/*
 * Adds a pitch range to sound events, parsed from XML.
 */
using System.Xml;
using System;
using System.Globalization;
using UnityEngine;

public class SFXEvent : SoundEvent{
	
	public Vector2 minMaxPitchRange = new Vector2( 1.0f, 1.0f );
	
	protected override void DeserializeAttribute( XmlAttribute attr ) {
		base.DeserializeAttribute( attr );
		switch ( attr.Name ) {
		case "pitch":
			// A single pitch sets both ends, so the random pick always yields it.
			minMaxPitchRange.x = minMaxPitchRange.y = Convert.ToSingle( attr.Value, CultureInfo.InvariantCulture );
			break;
		
		case "pitchRange":
			var values = GetFloatValues( attr.Value );
			// Expects exactly two values; otherwise the current range is kept.
			if ( values.Length == 2 ) {
				minMaxPitchRange.x = values[0];
				minMaxPitchRange.y = values[1];
			}
			
			break;
		}
	}
}
