/*
 * Runs a rideable bird through a state machine. It idles until the player enters the activation
 * trigger, then hovers above the ground. When the player enters the riding trigger it lands onto
 * the player's saddle over one second, rides locked to the saddle, and finally flies up and to the
 * right until ExitingUpdate destroys it above height 25. Awake must build the state machine before
 * Start launches its update coroutine. OnStateEnter plays animations and starts or stops the
 * flapping sound loop. FixedUpdate moves the bird for each state and measures _actualVelocity,
 * which RidingUpdate passes on to the animation tree.
 */
using UnityEngine;
using System.Collections;
using Framework;

public class Hornbill : MonoBehaviour {
	public enum State {
		Idle,
		Hovering,
		Entering,
		Riding,
		Exiting
	}

	[SerializeField]
	private AnimationTree _animationTree;
	[SerializeField]
	private float _flyingSpeed = 5f;
	[SerializeField]
	private float _flyAwaySpeed = 10f;
	[SerializeField]
	private float _hoverHeight = 5f;
	[SerializeField]
	private Vector3 _startingOffset = new Vector3(-15, 15, 0f);
	[SerializeField]
	private TriggerTracker _activationTrigger;
	[SerializeField]
	private TriggerTracker _missedTrigger;
	[SerializeField]
	private TriggerTracker _ridingTrigger;

	private GameTimer _landingTimer;
	private Vector3 _actualVelocity;
	private Vector3 _lastPosition;
	/// <summary>
	/// The value -1 means no flapping loop is playing; any other value is the id returned by
	/// FireEvent, which is needed to stop that exact loop.
	/// </summary>
	private int _flappingSoundId = -1;

	public FSM<State> stateMachine;

	// Use this for initialization
	void Awake () {
		// Hovering gets no update handler here; its movement and its missed-player check live in
		// FixedUpdate.
		stateMachine = new FSM<State>(State.Idle);
		stateMachine.onStateEnter += OnStateEnter;
		stateMachine.onStateUpdate[State.Idle] = IdleUpdate;
		stateMachine.onStateUpdate[State.Entering] = EnteringUpdate;
		stateMachine.onStateUpdate[State.Riding] = RidingUpdate;
		stateMachine.onStateUpdate[State.Exiting] = ExitingUpdate;

		// Landing lasts one second: EnteringUpdate switches to Riding when the timer finishes, and
		// FixedUpdate uses its progress to blend toward the saddle.
		_landingTimer = new GameTimer(1.0f);
	}

	void Start() {
		StartCoroutine(stateMachine.UpdateRoutine());
		GameController.instance.player.stateMachine.onStateEnter += OnPlayerStateEnter;

		_activationTrigger.onTriggerEnter += delegate( Collider activationCollider ) {
			// The state check makes a second entry into the trigger do nothing once the bird has
			// left Idle.
			if( activationCollider.gameObject.tag == "Player" && stateMachine.state == State.Idle ) {
				stateMachine.state = State.Hovering;
			}
		};
		_ridingTrigger.onTriggerEnter += delegate( Collider ridingCollider ) {
			if( ridingCollider.gameObject.tag == "Player" && stateMachine.state == State.Hovering ) {
				stateMachine.state = State.Entering;
			}
		};

		// Outside boss levels the bird starts 15 units to the left and 15 up (default offset), and
		// hovering then pulls it toward its hover point.
		if( !SessionController.instance.currentLevel.isBoss ) {
			transform.position += _startingOffset;
		}

		// This is taken after the offset so the first velocity sample doesn't count the start
		// jump.
		_lastPosition = transform.position;
	}

	void OnDestroy() {
		if (this._flappingSoundId != -1) {
			SoundController.FireEvent("Hornbill_FlyLoop_Stop", this._flappingSoundId);
			this._flappingSoundId = -1;
		}

		// Done this way because this can get destroyed after the GameController in a scene transition
		if( GameController.hasInstance && GameController.instance.player != null ) {
			GameController.instance.player.stateMachine.onStateEnter -= OnPlayerStateEnter;
			// The player is told only when this bird is the one it is currently riding.
			if( GameController.instance.player.currentHornbill == this ) {
				GameController.instance.player.SendMessage( "OnHornBillLeft", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	// Sets player flight animation state based on player state.
	// Assumes Rhino.cs State and AnimationTree's state are synced 1:1
	void OnPlayerStateEnter( Rhino.State oldState, Rhino.State newState ) {
		// Player state changes are ignored unless the bird is being ridden.
		if( stateMachine.state == State.Riding ) {
			switch( newState ) {
			case Rhino.State.SmashCamp:
			case Rhino.State.LevelFinished:
				stateMachine.state = State.Exiting;
				break;
			case Rhino.State.Jumping:
			case Rhino.State.Falling:
				_animationTree.SendRequest( "ToJumpingLoop" );
				break;
			case Rhino.State.Sliding:
			case Rhino.State.Charging:
				_animationTree.SendRequest( "ToChargeLoop" );
				break;
			default:
				_animationTree.SendRequest( "ToRunningLoop" );
				break;
			}
		}
	}

	void OnStateEnter( State oldState, State newState ) {
		bool bFlapping = false;
		switch (oldState) {
		case State.Riding:
			// Leaving Riding for any state tells the player the bird is gone.
			GameController.instance.player.SendMessage( "OnHornBillLeft", SendMessageOptions.DontRequireReceiver );
			break;
		}
		
		switch( newState ) {
		case State.Hovering:
			bFlapping = true;
			_animationTree.SendRequest( "ToFlying" );
			SoundController.FireEvent("Hornbill_Tune");
			break;
		case State.Exiting:
			bFlapping = true;
			_animationTree.SendRequest( "ToFlying" );
			break;
		case State.Entering:
			bFlapping = true;
			_animationTree.SendRequest( "ToFlying" );
			_animationTree.SendRequest( "ToLanding" );
			_landingTimer.Reset();
			break;
		case State.Riding:
			GameController.instance.player.SendMessage( "OnHornBillLanded", this, SendMessageOptions.DontRequireReceiver );
			_animationTree.SendRequest( "ToRiding" );
			// Will get set by player as they "start" riding
			_animationTree.SendRequest( "ToRunningLoop" );
			break;
		default:
			break;
		}

		// A loop starts only when none is playing, so going from Hovering to Entering keeps one
		// loop; entering Riding or Idle stops it.
		if (bFlapping && _flappingSoundId == -1) {
			_flappingSoundId = SoundController.FireEvent("Hornbill_FlyLoop_Start");
		}
		
		if (!bFlapping && _flappingSoundId != -1) {
			SoundController.FireEvent("Hornbill_FlyLoop_Stop", this._flappingSoundId);
			_flappingSoundId = -1;
		}
	}

	IEnumerator IdleUpdate() {
		yield break;
	}

	IEnumerator EnteringUpdate() {
		_landingTimer.Update( Time.deltaTime );
		if( _landingTimer.hasFinished ) {
			stateMachine.state = State.Riding;
		}
		yield break;
	}

	IEnumerator RidingUpdate() {
		// The measured speed is divided by 12, so 6 units per second gives runSpeed 0.5.
		_animationTree.ControlVariables.SetValue( "runSpeed", _actualVelocity.magnitude / 12.0f );
		yield break;
	}

	IEnumerator ExitingUpdate() {
		yield return new WaitForSeconds( 1.0f );

		if (this._flappingSoundId != -1) {
			SoundController.FireEvent("Hornbill_FlyLoop_Stop", this._flappingSoundId);
			this._flappingSoundId = -1;
		}

		if( transform.position.y > 25.0f ) {
			Destroy( gameObject );
		}
		yield break;
	}

	void FixedUpdate() {
		switch( stateMachine.state ) {
		case State.Entering: {
			Vector3 saddlePosition = GameController.instance.player.hornbillSaddle.position;
			// The blend factor is the elapsed fraction: with 0.25 s of 1 s left it is 0.75,
			// closing 75% of the gap this step, and it reaches 1 when the timer ends.
			transform.position = Vector3.Lerp(transform.position, saddlePosition, Mathf.Clamp01(1.0f - (_landingTimer.GetTimeRemaining() / _landingTimer.GetTimerLength())));
			break;
		}
		case State.Hovering: {
			RaycastHit hitInfo;

			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			if( Physics.Raycast( transform.position, -Vector3.up, out hitInfo, Mathf.Infinity, layerMask ) ) {
				// The hover point sits _hoverHeight above the ground hit and 1 unit further along
				// +x.
				Vector3 hoverPosition = hitInfo.point + Vector3.up * _hoverHeight + Vector3.right * 1.0f;
				transform.position = Vector3.MoveTowards( transform.position, hoverPosition, _flyingSpeed * Time.fixedDeltaTime );
			}

			// Once the player is past the missed trigger's x position without mounting, the bird
			// flies off.
			if( GameController.instance.player.transform.position.x > _missedTrigger.transform.position.x ) {
				stateMachine.state = State.Exiting;
			}

			break;
		}
		case State.Exiting:
			// The target is always one step diagonally ahead, so each step moves _flyAwaySpeed
			// times the step time along (1,1,0); at 10 and 0.02 s that is 0.2 units.
			transform.position = Vector3.MoveTowards( transform.position, transform.position + Vector3.right + Vector3.up, _flyAwaySpeed * Time.fixedDeltaTime );
			break;
		}

		// This is a finite difference over one fixed step, and it also picks up the saddle
		// snapping done in LateUpdate.
		_actualVelocity = (transform.position - _lastPosition) / Time.fixedDeltaTime;
		_lastPosition = transform.position;
	}

	void LateUpdate() {
		// Late so any change in player position happens first
		if( stateMachine.state == State.Riding ) {
			transform.position = GameController.instance.player.hornbillSaddle.position;
		}
		// If the player lost all their health, make the hornbill exit too
		else if( GameController.instance.player.healthPoints == 0 ) {
			stateMachine.state = State.Exiting;
		}
	}

	/// <summary>
	/// Damage sends the bird to Exiting from any state, including Idle.
	/// </summary>
	public void PlayerTookDamage() {
		stateMachine.state = State.Exiting;

		SoundController.FireEvent("Hornbill_Hit");
	}
}
