/*
 * Shrinks the projected shadow as the surface below gets farther away, and also runs in the
 * editor.
 */
using UnityEngine;

[RequireComponent( typeof( Projector ) )]
[ExecuteInEditMode]
public class BlobShadow : MonoBehaviour
{
	Projector _projector;
	float _originalOrthographicSize;

	[SerializeField]
	float _reducedMultiplier = 0.3f;

	[SerializeField]
	float _minDistance = 1.0f;

	[SerializeField]
	float _maxDistance = 5.0f;

	void Awake( )
	{
		_projector = GetComponent<Projector>();
		_originalOrthographicSize = _projector.orthographicSize;
	}

	void Update ()
	{
		// Points the projector straight down, so the forward raycast measures height above
		// whatever is below.
		transform.rotation = Quaternion.LookRotation( Vector3.down, Vector3.forward );

		RaycastHit hit;
		if( Physics.Raycast( transform.position, transform.forward, out hit, Mathf.Infinity, ~_projector.ignoreLayers ) )
		{
			// Example: with min 1, max 5 and a hit at 3, t is 0.5, so the size becomes 0.65 times
			// the original. If nothing is hit, the size is left unchanged.
			var t = Mathf.Clamp01( ( hit.distance - _minDistance ) / ( _maxDistance - _minDistance ) );
			_projector.orthographicSize = Mathf.Lerp( _originalOrthographicSize, _reducedMultiplier * _originalOrthographicSize, t );
		}
	}
}
