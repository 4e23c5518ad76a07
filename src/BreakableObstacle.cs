/*
 * Breaks when the player collides while charging or slamming, or as soon as the player enters a
 * trigger. Breaking plays the optional effect, disables this collider and the listed colliders and
 * renderers, and sends OnObstacleBreak to this object's components.
 */
using UnityEngine;

public class BreakableObstacle : MonoBehaviour 
{
	[SerializeField]
	ParticleSystem _destroyEffect;

	[SerializeField]
	Renderer[] _renderersToDisable;

	[SerializeField]
	Collider[] _collidersToDisable;

	bool _broken;

	void OnCollisionEnter( Collision collision )
	{
		if ( collision.gameObject.tag == "Player" )
		{
			if ( GameController.instance.player.stateMachine.state == Rhino.State.Charging
			   || GameController.instance.player.stateMachine.state == Rhino.State.Slamming )
			{
				Break();
			}
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if ( other.gameObject.tag == "Player" )
		{
			Break( );

			if ( GameController.instance.player.stateMachine.state != Rhino.State.Charging
			    && GameController.instance.player.stateMachine.state == Rhino.State.Slamming )
			{
			}
		}
	}

	public void Break( )
	{
		// The flag makes Break run once, so listeners such as a crate counter see OnObstacleBreak
		// at most once.
		if( _broken )
			return;

		_broken = true;
		
		// Colliders and renderers are disabled whether or not an effect is assigned.
		if( _destroyEffect != null )
		{
			_destroyEffect.Play();
		}
		// Disabling this object's own collider stops further collision and trigger callbacks from
		// it.
		collider.enabled = false;

		foreach ( var childCollider in _collidersToDisable )
			childCollider.enabled = false;

		foreach( var renderer in _renderersToDisable )
			renderer.enabled = false;

		// With DontRequireReceiver, an object that has no handler for this message gets no error.
		gameObject.SendMessage( "OnObstacleBreak", SendMessageOptions.DontRequireReceiver );
	}
}
