/*
 * Runs in LateUpdate, after animation has posed the bone. Eases toward the bone's position plus a
 * world-space offset.
 */
using UnityEngine;

public class FollowBone : MonoBehaviour 
{
	[SerializeField]
	float _lerpSpeed = 10.0f;

	[SerializeField]
	Transform _targetBone;

	[SerializeField]
	Vector3 _offset = Vector3.zero;

	void LateUpdate ()
	{
		var targetPosition = _targetBone.transform.position + _offset;

		// The factor is clamped to 1. At speed 10, a 0.02 s frame covers 20% of the remaining gap,
		// and any frame of 0.1 s or longer snaps straight to the target.
		transform.position = Vector3.Lerp( transform.position, targetPosition, Mathf.Clamp01( Time.deltaTime * _lerpSpeed ));
	}
}
