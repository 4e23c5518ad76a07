/*
 * Controls a jeep that waits, drives ahead of the player, and is either smashed or driven out of
 * range. While Idle, LateUpdate holds it a fixed offset ahead of a truck boss or the player. The
 * truck boss dying switches it to Running, and a teaser switches itself to RunningAway once the
 * game is running. FixedUpdate moves it in both moving states at a speed steered toward the
 * player's predicted position, and a charging player level with it in Running triggers the smash
 * ending. An engine sound loop starts on the first move and stops on the smash or on destruction.
 */
using System;
using UnityEngine;

public class JeepBoss : MonoBehaviour
{
	public enum State
	{
		Idle,
		Running,
		Smashed,
		RunningAway
	}

	[SerializeField]
	private GameObject _cage;

	[SerializeField]
	private GameObject _femaleRhino;

	[SerializeField]
	private GameObject _jeep;

	[SerializeField]
	private GameObject[] _wheels;

	[SerializeField]
	private TriggerTracker _activationTrigger;

	[SerializeField]
	private TruckBoss _truckBoss;

	[SerializeField]
	private bool _isTeaser;

	[SerializeField]
	private Animation _soundCues;

	public FSM<State> stateMachine;

	[SerializeField]
	private float _crossFadeDuration = 0.25f;

	[SerializeField]
	private float _wheelRadius = 1f;

	[SerializeField]
	private float _minVelocity = 7f;

	[SerializeField]
	private float _maxVelocity = 45f;

	[SerializeField]
	private float _acceleration = 10f;

	[SerializeField]
	private float _truckOffset = 10f;

	[SerializeField]
	private float _maxTeaserDistance = 10f;

	[SerializeField]
	private float _runawaySpeed = 1f;

	private float _velocity;

	private TextureSwapper _textureSwapper;

	private float _runAwayDistance;

	/// <summary>
	/// Handle of the engine loop sound; -1 means no loop is playing, which keeps Start from firing
	/// twice and Stop from firing without a loop.
	/// </summary>
	private int _engineLoopId = -1;

	private void Awake()
	{
		stateMachine = new FSM<State>(State.Idle);
		stateMachine.onStateEnter += OnStateEnter;
		_textureSwapper = GetComponent<TextureSwapper>();
	}

	private void OnDestroy()
	{
		if (_engineLoopId != -1)
		{
			SoundController.FireEvent("Jeep_EngineLoop_Stop", _engineLoopId);
			_engineLoopId = -1;
		}
	}

	/// <summary>
	/// Sets the clip's wrap mode before cross-fading so the loop or clamp applies from the fade on;
	/// the parameter hides the component's own gameObject.
	/// </summary>
	private void PlayAnimation(GameObject gameObject, string name, WrapMode wrapMode)
	{
		Animation animation = gameObject.animation;
		animation[name].wrapMode = wrapMode;
		animation.CrossFade(name, _crossFadeDuration);
	}

	private void OnStateEnter(State oldState, State newState)
	{
		// Leaving Idle detaches the jeep so it moves in world space rather than with its former
		// parent.
		if (oldState == State.Idle)
		{
			transform.parent = null;
		}
		switch (newState)
		{
		case State.Running:
		case State.RunningAway:
			if (_engineLoopId == -1)
			{
				DebugUtils.Log("Playing engine sound for jeep");
				_engineLoopId = SoundController.FireEvent("Jeep_EngineLoop_Start");
			}
			PlayAnimation(_cage, "Idle", WrapMode.Loop);
			PlayAnimation(_femaleRhino, "IdleTruckLoop", WrapMode.Loop);
			PlayAnimation(_jeep, "DriveLoop", WrapMode.Loop);
			// Speed restarts at the minimum each time a moving state is entered.
			_velocity = _minVelocity;
			_textureSwapper.Swap("worry");
			break;
		case State.Smashed:
			if (_engineLoopId != -1)
			{
				SoundController.FireEvent("Jeep_EngineLoop_Stop", _engineLoopId);
				_engineLoopId = -1;
			}
			PlayAnimation(_cage, "RamEnding", WrapMode.ClampForever);
			PlayAnimation(_femaleRhino, "RamEnding", WrapMode.ClampForever);
			PlayAnimation(_jeep, "RamEnding", WrapMode.ClampForever);
			PlayAnimation(_soundCues.gameObject, "Jeep smash", WrapMode.ClampForever);
			_textureSwapper.Swap("happy");
			break;
		}
	}

	private void Start()
	{
		StartCoroutine(stateMachine.UpdateRoutine());
		if (_truckBoss != null)
		{
			_truckBoss.stateMachine.onStateEnter += delegate(TruckBoss.State oldState, TruckBoss.State newState)
			{
				if (newState == TruckBoss.State.Dead)
				{
					stateMachine.state = State.Running;
				}
			};
		}
		// A teaser starts its drive animations and worried texture at once, while still Idle.
		if (_isTeaser)
		{
			PlayAnimation(_cage, "Idle", WrapMode.Loop);
			PlayAnimation(_femaleRhino, "IdleTruckLoop", WrapMode.Loop);
			PlayAnimation(_jeep, "DriveLoop", WrapMode.Loop);
			_velocity = _minVelocity;
			_textureSwapper.Swap("worry");
		}
	}

	private void AdjustVelocityToPlayer()
	{
		float lookAheadTime = 0.25f;
		float leadDistance = 0f;
		if (stateMachine.state == State.RunningAway)
		{
			// When running away, the target sits _runAwayDistance ahead of the player, so the jeep
			// pulls ahead as that distance grows.
			leadDistance = _runAwayDistance;
		}
		float predictedPlayerX = GameController.instance.player.rigidbody.position.x + GameController.instance.player.rigidbody.velocity.x * lookAheadTime;
		float targetX = predictedPlayerX + leadDistance;
		// Example: a player at x 0 moving at 20 predicts x 5; a jeep at x 2 with no lead wants (5
		// - 2) / 0.25 = 12, inside the 7 to 45 clamp, and speed then moves toward 12 by at most
		// _acceleration per second.
		float target = Mathf.Clamp((targetX - transform.position.x) / lookAheadTime, _minVelocity, _maxVelocity);
		_velocity = Mathf.MoveTowards(_velocity, target, _acceleration * Time.deltaTime);
	}

	private void FixedUpdate()
	{
		if (stateMachine.state == State.Running)
		{
			Rhino player = GameController.instance.player;
			AdjustVelocityToPlayer();
			transform.position += Vector3.right * _velocity * Time.fixedDeltaTime;
			// The smash happens only if the player is charging while within one unit of the jeep;
			// otherwise the jeep keeps pacing the player.
			if (Mathf.Abs(transform.position.x - player.transform.position.x) < 1f && player.stateMachine.state == Rhino.State.Charging)
			{
				PlayEnding();
			}
		}
		else if (stateMachine.state == State.RunningAway)
		{
			if (GameController.instance.stateMachine.state == GameController.State.Running)
			{
				// The lead grows only while the game is running; once the jeep is more than
				// _maxTeaserDistance ahead of the player it is destroyed, and OnDestroy stops the
				// engine loop.
				_runAwayDistance += _runawaySpeed * Time.deltaTime;
				float distanceAhead = transform.position.x - GameController.instance.player.transform.position.x;
				if (distanceAhead > _maxTeaserDistance)
				{
					Destroy(gameObject);
				}
			}
			AdjustVelocityToPlayer();
			transform.position += Vector3.right * _velocity * Time.fixedDeltaTime;
		}
	}

	private void LateUpdate()
	{
		// Radians to degrees times x position over radius; wheel spin follows distance travelled,
		// not speed.
		Quaternion localRotation = Quaternion.Euler(Mathf.Rad2Deg * _jeep.transform.position.x / _wheelRadius, 0f, 0f);
		foreach (GameObject wheel in _wheels)
		{
			wheel.transform.localRotation = localRotation;
		}
		// While Idle the jeep is held _truckOffset ahead of the truck boss if one is set,
		// otherwise ahead of the player.
		if (stateMachine.state == State.Idle)
		{
			Vector3 position = transform.position;
			if (_truckBoss != null)
			{
				position.x = _truckBoss.transform.position.x + _truckOffset;
			}
			else
			{
				position.x = GameController.instance.player.transform.position.x + _truckOffset;
			}
			transform.position = position;
			if (_isTeaser && GameController.instance.stateMachine.state == GameController.State.Running)
			{
				stateMachine.state = State.RunningAway;
			}
		}
	}

	private void PlayEnding()
	{
		stateMachine.state = State.Smashed;
		GameController.instance.player.PlayLevelEndSmashAnimation(gameObject);
	}
}
