using UnityEngine;
using System.Collections;

public class ShowForSeconds : MonoBehaviour
{
	public float delay;
	public float seconds = 1.0f;

	/// <summary>
	/// Hides everything, shows it after delay, then hides non-particle renderers after seconds. The
	/// object is destroyed five seconds later.
	/// </summary>
	IEnumerator Start( )
	{
		SetVisible( false, true );

		yield return new WaitForSeconds( delay );

		SetVisible( true, true );

		yield return new WaitForSeconds( seconds );

		// Passing false leaves particle renderers enabled, so emitted particles keep drawing until
		// the object is destroyed.
		SetVisible( false, false );

		yield return new WaitForSeconds( 5.0f );

		Destroy( gameObject );
	}

	void SetVisible( bool visible, bool particles )
	{
		foreach ( var childRenderer in GetComponentsInChildren<Renderer>( ) )
		{
			if ( childRenderer.GetComponent<ParticleSystem>( ) == null || particles )
				childRenderer.enabled = visible;
		}
	}
}
