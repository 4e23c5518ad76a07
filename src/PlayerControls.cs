using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Turns arrow keys and single-finger swipes into timed actions for the player to read from a
/// queue.
/// </summary>
[AddComponentMenu("Rhino/Game/PlayerControls")]
public class PlayerControls : SingletonBehaviour<PlayerControls> {
	
	private struct QueuedAction {
		public Action action;
		public float time;
		
		public QueuedAction(Action a, float t) {
			this.action = a;
			this.time = t;
		}
	}
	
	public enum Action {
		None,
		Jump,
		Charge,
		Duck,
		Slow
	};
	
	public event System.Action onEventQueued;
	
	[SerializeField]
	private float _maxTouchDuration = 1.0f;
	[SerializeField]
	private float _minSwipeTravel = 5.0f;
	[SerializeField]
	private float _inputQueueDuration = 0.5f;
	
	// Use for tracking touches
	private int _currentTouchID = -1;
	private Vector2 _currentTouchStartPosition;
	private float _currentTouchStartTime;
	
	// Queued events to be sent to rhino
	private List<QueuedAction> _queuedActions;

	// Map a direction to an action, used for filtering swipes
	private Dictionary<Action, Vector2> _actionDirections;

	#region Internal Input Management
	// Sends the event that we have an action queued.
	void FireInputEvent(Action action) {
		PushAction(action);
		
		if (onEventQueued != null) {
			onEventQueued();
		}
	}
	#endregion
	
	#region MonoBehaviour Methods
	public override void Awake() {
		base.Awake();

		_queuedActions = new List<QueuedAction>();
		_actionDirections = new Dictionary<Action, Vector2>();

		// Set up actions for swiping
		_actionDirections[ Action.Charge ] = Vector2.right;
		_actionDirections[ Action.Duck ] = -Vector2.up;
		_actionDirections[ Action.Jump ] = Vector2.up;

		// Slow is slow
	}
	#endregion
	
	#region Somewhat Public
	// Empties the queue of actions
	public void ClearActions() {
		_queuedActions.Clear();
	}
	
	void PushAction(Action action) {
		_queuedActions.Add( new QueuedAction( action, Time.timeSinceLevelLoad ) );
	}
	
	// Gets the top action without removing it from the buffer
	public Action PeekAction() {
		if( _queuedActions.Count > 0 ) {
			return _queuedActions[0].action;
		}
		else {
			return Action.None;
		}
	}
	
	/// <summary>
	/// Removes and returns the oldest action, or None when the queue is empty.
	/// </summary>
	public Action PopAction() {
		if( _queuedActions.Count > 0 ) {
			Action toReturn = _queuedActions[0].action;
			_queuedActions.RemoveAt( 0 );
			return toReturn;
		}
		else {
			return Action.None;
		}
	}
	#endregion
	#region Implemented Input
	void FilterTouch(Vector2 start, Vector2 end) {
		Vector2 difference = end - start;

		// Tap!
		if( difference.magnitude < _minSwipeTravel ) {
			DebugUtils.Log( "Swipe too short" );
			return;
		}

		Vector2 direction = difference.normalized;
		Action bestMatch = Action.None;
		float bestAngle = 0.0f;

		// Check the dot product between the normal direction and the dot
		// product we have. Choose the highest dot product
		foreach( Action action in _actionDirections.Keys ) {
			float angle = Vector2.Angle( direction, _actionDirections[ action ] );

			if( bestMatch == Action.None || angle < bestAngle ) {
				bestMatch = action;
				bestAngle = angle;
			}
		}

		// Only queue the event to the rhino if this is a valid swipe
		if( bestMatch != Action.None ) {
			FireInputEvent( bestMatch );
		}
	}
	#endregion

	#region Messages
	// Clear touches if we're disabled
	void OnDisable() {
		if( _queuedActions != null ) {
			_queuedActions.Clear();
		}

		_currentTouchID = -1;
	}
	#endregion
	
	#region Explicitly Private
	void Update () {
		// Do not allow inputs if we're paused, or we're not running.
		if( GameController.instance.isPaused || GameController.instance.stateMachine.state != GameController.State.Running ) {
			// Forgets any tracked touch so a swipe started while paused isn't finished after
			// resuming.
			_currentTouchID = -1;
			return;
		}

		// Empty out the queue, throwing away events too old (to stop 'double jumps')
		while( _queuedActions.Count > 0 && _queuedActions[0].time + _inputQueueDuration < Time.timeSinceLevelLoad ) {
			PopAction();
		}

		if( Input.GetKeyDown( KeyCode.LeftArrow ) ) {
			FireInputEvent( Action.Slow );
		}
		if( Input.GetKeyDown( KeyCode.RightArrow ) ) {
			FireInputEvent( Action.Charge );
		}
		if( Input.GetKeyDown( KeyCode.UpArrow ) ) {
			FireInputEvent( Action.Jump );
		}
		if( Input.GetKeyDown( KeyCode.DownArrow ) ) {
			FireInputEvent( Action.Duck );
		}

		// Only one finger is tracked at a time; other touches are ignored until it ends.
		foreach( Touch currentTouch in Input.touches ) {

			// If we're not tracking a touch, start!
			if( _currentTouchID == -1 ) {
				if( currentTouch.phase == TouchPhase.Began ) {
					_currentTouchID = currentTouch.fingerId;
					_currentTouchStartPosition = currentTouch.position;
					_currentTouchStartTime = Time.realtimeSinceStartup;
				}
			}
			// We are tracking a touch - continue if it's the one we're tracking
			else if( currentTouch.fingerId == _currentTouchID ) {
				switch( currentTouch.phase ) {
				case TouchPhase.Moved:
					// Fires as soon as the finger has travelled far enough, without waiting for
					// release.
					if( ( currentTouch.position - _currentTouchStartPosition ).sqrMagnitude > _minSwipeTravel*_minSwipeTravel ) {
						FilterTouch(_currentTouchStartPosition, currentTouch.position);
						_currentTouchID = -1;
					}
					break;
				
				case TouchPhase.Ended:
					FilterTouch(_currentTouchStartPosition, currentTouch.position);
					_currentTouchID = -1;
					break;
				
				case TouchPhase.Canceled:
					_currentTouchID = -1;
					break;
				default:
					// Timeout detection
					if( Time.realtimeSinceStartup - _currentTouchStartTime > _maxTouchDuration ) {
						DebugUtils.Log( "Touch duration too long" );
						_currentTouchID = -1;
					}
					break;
				}
			}
		}
	}
	#endregion
}
