/*
 * A trigger volume that, when the Player-tagged collider enters while the game is Running, either
 * shows a tutorial tip for the configured action and panel or unlocks controls.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
	public enum TutorialEvent {
		ShowTip,
		UnlockControls,
	}
	
	[SerializeField] PlayerControls.Action _requiredAction;
	[SerializeField] TutorialEvent _eventType = TutorialEvent.ShowTip;
	
	[SerializeField] string _tipPanel = string.Empty;
	
	void OnTriggerEnter( Collider other ) {
		if( enabled && GameController.instance.stateMachine.state == GameController.State.Running && other.tag=="Player" ) {
			switch(_eventType) {
				case TutorialEvent.ShowTip:
					TutorialController.instance.ShowTip(_requiredAction, _tipPanel);
					// A tip trigger disables itself after firing, and the enabled check above
					// makes it show only once. An unlock trigger stays enabled and can fire again.
					enabled = false;
					break;
				case TutorialEvent.UnlockControls:
					TutorialController.instance.UnlockControls();
					break;
			}
		}
	}
}
