/*
 * Runs tutorial tips. On tutorial levels Start creates the tip screens under this object. ShowTip
 * brings in a named panel, plays its real-time animations and starts a coroutine that eases time
 * to a stop and waits for the required action, or for a new touch when no action is set. When the
 * wait ends, sound effects resume, the screens are dismissed and normal time is restored.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : SingletonBehaviour<TutorialController> {
	
	private PlayerControls.Action _tutorialAction;

	[SerializeField] UIPanelManager _tutorialScreensPrefab;
	
	private UIPanelManager _tutorialScreens;
	
	public bool isActive { get; private set; }
	public bool controlsLocked { get; private set; }
	
	void Start () {
		isActive = false;
		controlsLocked = true;
		
		if( SessionController.instance.isTutorial ) {
			_tutorialScreens = Instantiate( _tutorialScreensPrefab ) as UIPanelManager;
			_tutorialScreens.transform.parent = transform;
			_tutorialScreens.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// _tutorialScreens exists only on tutorial levels, where Start creates it. isActive blocks a
	/// second tip while one is showing.
	/// </summary>
	public void ShowTip( PlayerControls.Action requiredAction, string tipPanel ) {
		
		if(isActive)
			return;
		
		_tutorialAction = requiredAction;
		
		_tutorialScreens.BringIn( tipPanel );
		
		Transform tutorialChild = _tutorialScreens.transform.FindChild( tipPanel );
		
		if( tutorialChild != null ) {
			var realTimeAnimations = tutorialChild.GetComponentsInChildren<RealTimeAnimation>();
			
			foreach( RealTimeAnimation a in realTimeAnimations ) {
				a.Play();
			}
		}
		
		StartCoroutine(TipMessageRoutine());
	}
	
	public void UnlockControls() {
		controlsLocked = false;
	}
	
	IEnumerator TipMessageRoutine() {
		var TimeStepBackup = Time.fixedDeltaTime;
		var minTimeStep = 0.001f;

		isActive = true;
		SoundManager.instance.PauseAllEffects();
		
		float gameTimePassed = 0f;
		
		while (isActive) {
			// Time.deltaTime is scaled, so the time counted here grows more slowly as timeScale
			// drops; at 0.15 counted, timeScale is 0.5.
			gameTimePassed = Mathf.Clamp( gameTimePassed + Time.deltaTime, 0, 0.3f );
			Time.timeScale = Mathf.Lerp( 1, 0, gameTimePassed / 0.3f );
			// The physics step follows timeScale but stays between 0.001 and the saved step.
			Time.fixedDeltaTime = Mathf.Clamp( TimeStepBackup * Time.timeScale, minTimeStep, TimeStepBackup );
			
			
			if( _tutorialAction != PlayerControls.Action.None ) {
				// PeekAction reads the queued action without taking it. A match is passed to the
				// player before the queue is cleared.
				if (PlayerControls.instance.PeekAction() == _tutorialAction) {
					GameController.instance.player.OnTutorialInput(_tutorialAction);
					PlayerControls.instance.ClearActions();
					DebugUtils.Log("Correct player input for tutorial section");
					yield return null;
					isActive = false;
				} else {
					// Ignore any other keypresses
					PlayerControls.instance.ClearActions();
				}
			} else {
				// Ignore any other keypresses
				PlayerControls.instance.ClearActions();
				
				// Wait for a touch
				bool start = false;
				// Any touch that begins this frame ends a tip that needs no action.
				foreach (Touch t in Input.touches) {
					if (t.phase == TouchPhase.Began) {
						start = true;
					}
				}
				if (start) {
					isActive = false;
				}
			}
			yield return null;
		}
		
		SoundManager.instance.ResumeAllEffects();

		_tutorialScreens.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);

		Time.fixedDeltaTime = TimeStepBackup;
		Time.timeScale = 1;
		
	}
}
