/*
 * On Start, sets a replacement shader on this object's camera with an empty tag, so every object
 * it renders uses that shader.
 */
using UnityEngine;

public class SilhouetteProjector : MonoBehaviour
{
	[SerializeField]
	Shader _replacementShader;

	void Start ()
	{
		camera.SetReplacementShader( _replacementShader, string.Empty );
	}
	
	void Update ()
	{
	
	}
}
