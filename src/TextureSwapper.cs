/*
 * Each SwapTarget records its material's original main texture and the name the material's runtime
 * instances carry. Swap puts a named texture on the matching materials of one renderer, and Reset
 * puts the original back. Init must run, as Start does, before Swap or Reset. The timed Swap
 * schedules a reset through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextureSwapper : MonoBehaviour
{
	[Serializable]
	public class SwapTexture
	{
		public string name;
		public Texture2D texture;
	}

	[Serializable]
	public class SwapTarget
	{
		public Material targetMaterial;
		public List<SwapTexture> swapTextures;
		[HideInInspector]
		public Texture baseTexture;

		string targetName;

		public void Init()
		{
			baseTexture = targetMaterial.mainTexture;
			// Instanced materials returned by renderer.materials get " (Instance)" appended to
			// their name, so matching uses that form.
			targetName = targetMaterial.name + " (Instance)";
		}

		/// <summary>
		/// Returns the first texture with that name, or null if none matches.
		/// </summary>
		public Texture2D GetTarget( string name)
		{
			foreach ( var texture in swapTextures )
			{
				if ( texture.name == name )
				{
					return texture.texture;
				}
			}

			return null;
		}

		public void Swap( Renderer renderer, string name )
		{
			var targetTexture = GetTarget( name );

			for ( int i = 0; i < renderer.materials.Length; i++ )
			{
				if ( renderer.materials[i].name == targetName )
				{
					// An unknown name leaves the textures as they are.
					if ( targetTexture != null )
					{
						renderer.materials[i].mainTexture = targetTexture;
					}
				}
			}
		}

		public void Reset( Renderer renderer )
		{
			for ( int i = 0; i < renderer.materials.Length; i++ )
			{
				if ( renderer.materials[i].name == targetName )
				{
					// The base texture is restored whether or not a swap happened.
					renderer.materials[i].mainTexture = baseTexture;
				}
			}
		}
	}

	[SerializeField]
	Renderer _targetRenderer;

	[SerializeField]
	List<SwapTarget> _swapTargets;

	void Start()
	{
		foreach ( var target in _swapTargets )
			target.Init();
	}

	public void Swap( string name )
	{
		foreach ( var target in _swapTargets )
			target.Swap( _targetRenderer, name );
	}

	public void Swap( string name, float duration )
	{
		Swap( name );

		// Stopping the pending reset restarts the countdown. For example, a 2 s swap followed 1 s
		// later by another 2 s swap resets at 3 s, not 2 s.
		StopCoroutine( "ResetRoutine" );
		StartCoroutine( "ResetRoutine", duration );
	}

	IEnumerator ResetRoutine( float duration )
	{
		yield return new WaitForSeconds( duration );

		Reset();
	}

	public void Reset()
	{
		foreach ( var target in _swapTargets )
			target.Reset( _targetRenderer );
	}
}
