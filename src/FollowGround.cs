/*
 * On request, drops the object onto the Ground layer below it plus a hover height. It can also
 * tilt the object so its up axis matches the surface normal.
 */
using UnityEngine;

[AddComponentMenu("Rhino/Game/FollowGround")]
public class FollowGround : MonoBehaviour
{
	[SerializeField]
	float _hoverHeight;

	[SerializeField]
	bool _rotateToGroundNormal;

	public void SetPosition( )
	{
		RaycastHit hit;

		int layerMask = 1 << LayerMask.NameToLayer( "Ground" );

		// Starting the ray 1000 units up finds ground even slightly above the object. If nothing
		// is hit, the transform is left unchanged.
		if ( Physics.Raycast( transform.position + Vector3.up * 1000, Vector3.down, out hit, Mathf.Infinity, layerMask ) )
		{
			transform.position = hit.point + Vector3.up * _hoverHeight;

			if ( _rotateToGroundNormal )
			{
				transform.rotation = Quaternion.LookRotation( Vector3.forward, hit.normal );
			}
		}
	}
}
