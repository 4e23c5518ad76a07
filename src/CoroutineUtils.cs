using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
	/// <summary>
	/// Yields each frame while the animation is playing; ends at once for a missing one.
	/// </summary>
	public static IEnumerator WhileAnimating(Animation animation)
	{
		while (animation != null && animation.isPlaying)
			yield return null;
	}
}
