/*
 * Asset that maps renderer names to a replacement material and a visibility flag. Reskin applies
 * the mapping to every renderer under the target.
 */
using System;
using UnityEngine;

public class CharacterSkin : ScriptableObject
{
	[Serializable]
	public class Element
	{
		public string name = "Renderer name";
		public Material swappedMaterial;
		public bool enabled = true;
	}

	public Element[] elements;

	/// <summary>
	/// Linear search by name where the first match wins, so a duplicate entry later in the array is
	/// ignored. Returns null when nothing matches.
	/// </summary>
	Element GetElement( string name )
	{
		foreach ( var element in elements )
		{
			if ( element.name == name )
				return element;
		}

		return null;
	}

	public void Reskin( GameObject target )
	{
		var targetRenderers = target.GetComponentsInChildren<Renderer>( );

		foreach ( var renderer in targetRenderers )
		{
			var element = GetElement( renderer.name );

			if ( element != null )
			{
				// A null material keeps the renderer's current material, but the enabled flag is
				// still applied.
				if ( element.swappedMaterial != null )
					renderer.material = element.swappedMaterial;

				renderer.enabled = element.enabled;
			}
			else if ( renderer is ParticleSystemRenderer )
			{
				renderer.enabled = true;
			}
			else
			{
				renderer.enabled = false;
			}
		}
	}
}
