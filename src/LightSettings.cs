/*
 * Pushes the tint color to a global shader property every frame, in the editor too, so inspector
 * edits show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightSettings : SingletonBehaviour<LightSettings>
{
	public Color globalTintColor = Color.gray;

	void Update()
	{
		Shader.SetGlobalColor( "_GlobalTintColor", globalTintColor );
	}
}
