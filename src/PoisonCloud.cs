/*
 * Passes HurtPlayer and KilledPlayer messages on to _owner, and does nothing while no owner is
 * set.
 */
using UnityEngine;

public class PoisonCloud : MonoBehaviour {
	[SerializeField]
	private GameObject _owner;

	void HurtPlayer() {
		if( _owner != null ) {
			_owner.SendMessage( "HurtPlayer", SendMessageOptions.DontRequireReceiver );
		}
	}

	void KilledPlayer() {
		if( _owner != null ) {
			_owner.SendMessage( "KilledPlayer", SendMessageOptions.DontRequireReceiver );
		}
	}
}
