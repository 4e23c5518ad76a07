using UnityEngine;

/// <summary>
/// The game's own pausable time: the engine's frame time scaled again by timeScale.
/// </summary>
public class GameTime
{
	public static float timeScale = 1.0f;

	public static float deltaTime
	{
		get { return Time.deltaTime * timeScale; }
	}
}
