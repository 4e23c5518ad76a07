/*
 * Drives a single enemy through idle, active, attacking, dead and victory states, choosing
 * animation requests, sounds, score updates and player reactions. Awake registers one update
 * routine per state and hooks state entry. Start runs the machine as a coroutine and subscribes to
 * two trigger volumes. The activation trigger wakes an idle enemy when the player enters during a
 * running game. The death trigger settles the contact by comparing the player's current move with
 * the three vulnerability flags, then broadcasts OnDeathTriggerHit so attached EnemyBehaviour
 * components can react, and Update keeps the distance and time-to-player values those behaviours
 * read.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base for add-on behaviours; the empty virtual method gives Enemy's SendMessage a receiver and
/// does nothing unless a subclass overrides it.
/// </summary>
public abstract class EnemyBehaviour : MonoBehaviour
{
	public virtual void OnDeathTriggerHit()
	{
	}
}

public class Enemy : MonoBehaviour
{
	public enum State
	{
		Idle,
		Active,
		Attacking,
		Dead,
		Victory,
		Celebrating
	}

	[SerializeField]
	private AnimationTree _animationTree;

	[SerializeField]
	private TriggerTracker _activationTrigger;

	[SerializeField]
	private TriggerTracker _deathTrigger;

	[SerializeField]
	private CharacterSkin _skin;

	[SerializeField]
	private GameObject _rammedEffect;

	[SerializeField]
	private GameObject _slidingRammedEffect;

	[SerializeField]
	private GameObject _slammedEffect;

	[SerializeField]
	private string _dieAudioEvent = string.Empty;

	[SerializeField]
	private string _activationAudioEvent = string.Empty;

	public FSM<State> stateMachine;

	public bool vulnerableToSlide = true;

	public bool vulnerableToCharge = true;

	public bool vulnerableToJump = true;

	/// <summary>
	/// Animation request that DeadUpdate sends after ToDeath; each killing branch sets it before
	/// switching to Dead, and it starts as the ramming death.
	/// </summary>
	private string _deathType = "ToRammingDeath";

	public AnimationTree animationTree
	{
		get
		{
			return _animationTree;
		}
	}

	public float displacementFromPlayer { get; private set; }

	public float timeToPlayer { get; private set; }

	public string deathSound
	{
		get
		{
			return _dieAudioEvent;
		}
	}

	private void Awake()
	{
		stateMachine = new FSM<State>(State.Idle);
		stateMachine.onStateUpdate[State.Idle] = IdleUpdate;
		stateMachine.onStateUpdate[State.Active] = ActiveUpdate;
		stateMachine.onStateUpdate[State.Attacking] = AttackingUpdate;
		stateMachine.onStateUpdate[State.Dead] = DeadUpdate;
		stateMachine.onStateUpdate[State.Victory] = VictoryUpdate;
		stateMachine.onStateUpdate[State.Celebrating] = CelebratingUpdate;
		stateMachine.onStateEnter += OnStateEnter;
	}

	private void Start()
	{
		StartCoroutine(stateMachine.UpdateRoutine());
		// Only an idle enemy is woken, so entering the trigger again later has no effect.
		_activationTrigger.onTriggerEnter += delegate(Collider other)
		{
			if (GameController.instance.stateMachine.state == GameController.State.Running && other.tag == "Player" && stateMachine.state == State.Idle)
			{
				stateMachine.state = State.Active;
			}
		};
		_deathTrigger.onTriggerEnter += delegate(Collider other)
		{
			// Dead and victorious enemies ignore further contact, so a kill or a win is settled
			// once.
			if (GameController.instance.stateMachine.state == GameController.State.Running && other.tag == "Player" && stateMachine.state != State.Dead && stateMachine.state != State.Victory)
			{
				switch (GameController.instance.player.stateMachine.state)
				{
				// Each vulnerable branch sets _deathType before entering Dead so DeadUpdate plays
				// the matching death; otherwise the enemy wins, facing -1 when ReduceHealth
				// returns false and 1 when it returns true.
				case Rhino.State.Charging:
					if (vulnerableToCharge)
					{
						_deathType = "ToRammingDeath";
						GameController.instance.player.TriggerRam(false);
						stateMachine.state = State.Dead;
						if (_rammedEffect != null)
						{
							GameObject effect = Instantiate(_rammedEffect) as GameObject;
							effect.transform.position = transform.position;
						}
					}
					else
					{
						stateMachine.state = State.Victory;
						if (!GameController.instance.player.ReduceHealth(gameObject, 1, true, false))
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
						}
						else
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
						}
					}
					break;
				case Rhino.State.Sliding:
					if (vulnerableToSlide)
					{
						_deathType = "ToSlidingDeath";
						stateMachine.state = State.Dead;
						GameController.instance.player.TriggerSlideHit();
						if (_slidingRammedEffect != null)
						{
							GameObject effect = Instantiate(_slidingRammedEffect) as GameObject;
							effect.transform.position = transform.position;
						}
					}
					else
					{
						stateMachine.state = State.Victory;
						if (!GameController.instance.player.ReduceHealth(gameObject, 1, true, false))
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
						}
						else
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
						}
					}
					break;
				case Rhino.State.Slamming:
					OnSlammed();
					break;
				}
				// Sent for every player contact in a running game, whatever move the player used,
				// including moves already handled above.
				SendMessage("OnDeathTriggerHit", SendMessageOptions.DontRequireReceiver);
			}
		};
		ApplySkin();
	}

	private void Update()
	{
		displacementFromPlayer = transform.position.x - GameController.instance.player.transform.position.x;
		// Example: enemy at x 30 and player at x 10 moving at 5 gives displacement 20 and
		// timeToPlayer 4 seconds; the value is negative when the enemy is behind a right-moving
		// player.
		timeToPlayer = displacementFromPlayer / GameController.instance.player.rigidbody.velocity.x;
		// Once the player is dead, an active enemy between 5 and 15 units ahead turns to a victory
		// facing -1.
		if (!GameController.instance.player.isAlive && displacementFromPlayer > 5f && displacementFromPlayer < 15f && stateMachine.state == State.Active)
		{
			_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
			stateMachine.state = State.Victory;
		}
	}

	public void ApplySkin()
	{
		if (_skin != null)
		{
			_skin.Reskin(gameObject);
		}
	}

	/// <summary>
	/// False once the enemy is dead or has won, or when a jump cannot hurt it.
	/// </summary>
	public bool CanSlam()
	{
		return stateMachine.state != State.Dead && stateMachine.state != State.Victory && vulnerableToJump;
	}

	private void OnStateEnter(State oldState, State newState)
	{
		DebugUtils.Log(gameObject.name + " changed state from " + oldState + " to " + newState);
		switch (newState)
		{
		case State.Active:
			// The activation sound plays only on the first wake from Idle, not when a shooter
			// returns from Attacking to Active.
			if (oldState == State.Idle && _activationAudioEvent != string.Empty)
			{
				SoundController.FireEvent(_activationAudioEvent);
			}
			_animationTree.SendRequest("ToActive");
			break;
		case State.Attacking:
			_animationTree.SendRequest("ToAttacking");
			break;
		case State.Dead:
			// Registers with the score controller on entry to Dead; the Dead and Victory guard on
			// the death trigger keeps this from repeating.
			ScoreController.instance.RegisterPoacherDeath(this);
			if (_dieAudioEvent != string.Empty)
			{
				SoundController.FireEvent(_dieAudioEvent);
			}
			break;
		}
	}

	private IEnumerator IdleUpdate()
	{
		yield break;
	}

	private IEnumerator ActiveUpdate()
	{
		_animationTree.SendRequest("ToActive");
		yield break;
	}

	private IEnumerator AttackingUpdate()
	{
		_animationTree.SendRequest("ToAttacking");
		yield break;
	}

	/// <summary>
	/// Requests ToDeath first, then the specific death transition stored in _deathType.
	/// </summary>
	private IEnumerator DeadUpdate()
	{
		_animationTree.SendRequest("ToDeath");
		_animationTree.SendRequest(_deathType);
		yield break;
	}

	private IEnumerator VictoryUpdate()
	{
		_animationTree.SendRequest("ToVictory");
		yield break;
	}

	private IEnumerator CelebratingUpdate()
	{
		_animationTree.SendRequest("ToVictory");
		yield break;
	}

	/// <summary>
	/// Same pattern as the charge and slide branches, but a jump-vulnerable enemy also bounces the
	/// player before dying.
	/// </summary>
	private void OnSlammed()
	{
		if (vulnerableToJump)
		{
			_deathType = "ToCrushedDeath";
			GameController.instance.player.TriggerBounce();
			stateMachine.state = State.Dead;
			GameController.instance.player.TriggerSlammedHit();
			if (_slammedEffect != null)
			{
				GameObject effect = Instantiate(_slammedEffect) as GameObject;
				effect.transform.position = transform.position;
			}
		}
		else
		{
			stateMachine.state = State.Victory;
			if (!GameController.instance.player.ReduceHealth(gameObject, 1, true, false))
			{
				_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
			}
			else
			{
				_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
			}
		}
	}
}
