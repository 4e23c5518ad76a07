/*
 * Runs a damped spring per visible object that pulls an offset back toward zero. The spring is
 * driven by sine wind, by the player's motion inside the trigger, and by Bump, and its offset is
 * written into the material's _DeformVector. A static list of live instances lets Bump push every
 * visible one near a point.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindDeform : MonoBehaviour
{
	/// <summary>
	/// Instances join the list in Start and leave it in OnDestroy.
	/// </summary>
	static List<WindDeform> _allDeformables = new List<WindDeform>();

	Material _material;
	Vector3 _position;
	Vector3 _velocity;

	[SerializeField]
	float _damping = 0.9f;

	[SerializeField]
	float _snapBack = 0.2f;

	/// <summary>
	/// Caps the deformation's speed.
	/// </summary>
	float _maxSpeed = 5.0f;

	/// <summary>
	/// Setting the offset also zeroes velocity, so it starts from rest.
	/// </summary>
	public Vector3 stretchPosition
	{
		set
		{
			_position = value;
			_velocity = Vector3.zero;
		}

		get 
		{ 
			return _position; 
		}
	}

	void Start( )
	{
		_allDeformables.Add(this);
		// renderer.material gives this object its own material instance, so its deformation does
		// not show on other objects.
		_material = renderer.material;
		_velocity = _position = Vector3.zero;
	}

	void OnDestroy( )
	{
		_allDeformables.Remove(this);
	}

	Vector3 CalculateWindVector( )
	{
		Vector3 windVector = new Vector3(30f * Mathf.Sin(Time.timeSinceLevelLoad + transform.position.x), 0, 0) * 1.0f;
		return windVector;
	}

	void Update( )
	{
		if( renderer.isVisible )
		{
			_position += _velocity * Time.deltaTime;
			_velocity -= _snapBack * _position * Time.deltaTime;

			// The clamp keeps damping from reversing velocity on long frames. At 0.9 with a 0.02 s
			// frame, 1.8% of velocity is removed.
			_velocity -= _velocity * Mathf.Clamp01( _damping * Time.deltaTime );

			_material.SetVector( "_DeformVector", new Vector4( _position.x, _position.y, 0, 0 ) );

			_velocity += CalculateWindVector() * Time.deltaTime;

			// Caps speed at 5 while keeping direction.
			if ( _velocity.sqrMagnitude > _maxSpeed * _maxSpeed )
				_velocity = _velocity.normalized * _maxSpeed;
		}
	}

	void OnTriggerStay( Collider other )
	{
		if ( other.tag == "Player" )
		{
			var playerBody = GameController.instance.player.rigidbody;
			// While the player stays inside, 20% of their x and y velocity is added on each
			// physics step.
			_velocity += 0.2f * new Vector3( playerBody.velocity.x, playerBody.velocity.y, 0 );
		}
	}
	
	public static void Bump( Vector3 position )
	{
		foreach ( var deformable in _allDeformables )
		{
			if ( deformable.renderer.isVisible )
			{
				var localPosition = deformable.transform.position - position;
				localPosition.z = 0;

				// Only objects within 10 units in the xy plane are pushed, away from the point,
				// with push = min(20, 100 / distance). Distance 2 gives 20 and distance 8 gives
				// 12.5. At distance 0 the direction is the zero vector, so nothing is added.
				if ( localPosition.sqrMagnitude < 100.0f )
				{
					var push = Mathf.Min( 20.0f, 100.0f / localPosition.magnitude ); 
					localPosition = localPosition.normalized * push;

					deformable._velocity += localPosition;
				}
			}
		}
	}
}
