/*
 * Each frame, either sets a random z rotation in whole degrees from 0 to 359, or toggles the
 * renderer's visibility.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
	[SerializeField]
	bool _rotateRandomly;

	void Update( )
	{
		if ( _rotateRandomly )
			transform.localRotation = Quaternion.Euler( 0, 0, Random.Range(0,360));
		else
			renderer.enabled = !renderer.enabled;
	}
}
