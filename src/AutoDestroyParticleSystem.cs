/*
 * Optionally starts every assigned particle system and animation on Start. The object is then
 * destroyed on the first frame in which none of them is playing.
 */
using UnityEngine;

public class AutoDestroyParticleSystem : MonoBehaviour 
{
	[SerializeField]
	ParticleSystem[] _systems;

	[SerializeField]
	Animation[] _animations;

	[SerializeField]
	bool _playOnStart = false;

	void Start( )
	{
		if ( _playOnStart )
		{
			foreach( var sys in _systems )
				sys.Play( );

			foreach ( var anim in _animations )
				anim.Play( );
		}
	}

	void Update( )
	{
		var playing = false;

		// If both arrays are empty, playing stays false and the object is destroyed on its first
		// Update.
		foreach ( var sys in _systems )
			playing = playing || sys.isPlaying;

		foreach ( var anim in _animations )
			playing = playing || anim.isPlaying;

		if ( !playing )
			Destroy( gameObject );
	}
}
