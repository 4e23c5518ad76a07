/*
 * Holds a named set of clips and hands them out one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundBank {
	public string name;
	public AudioClip[] _sounds;
	private List<AudioClip> _soundsList = new List< AudioClip >();
	
	void FillList(){
		foreach ( AudioClip clip in _sounds ) {
			_soundsList.Add( clip );
		}
	}
	
	public AudioClip GetRandomClip(){
		// When the queue runs empty it is refilled from the array in order, so clips repeat in
		// array order.
		if( _soundsList.Count == 0 ){
			FillList();
		}
		
		if ( _soundsList.Count > 0 ) {
			AudioClip clip = _soundsList[0];
			_soundsList.RemoveAt( 0 );
			
			return clip;
		}
		
		return null;
	}
	
	public AudioClip GetClip( int index ) {
		if ( index < _sounds.Length ) {
			return _sounds[ index ];
		}
		
		return null;
	}
}
