/*
 * A one-shot trap: the first time a Player-tagged collider enters its trigger while the game is
 * Running, it plays its animation and a sound, and _snapped stops it from firing again.
 */
using UnityEngine;

public class SnapTrap : MonoBehaviour {
	[SerializeField] Animation _animation;
	
	bool _snapped;
	
	void OnTriggerEnter( Collider other ) {
		if( !_snapped && GameController.instance.stateMachine.state == GameController.State.Running && other.tag=="Player" ) {
			Snap();
		}
	}
	
	void Snap() {
		SoundController.FireEvent( "Snaptrap_Trigger" );
		
		_animation.Play();
		_snapped = true;
	}
}
