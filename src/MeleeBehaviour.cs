/*
 * Gives an enemy a close-range attack. When the player is about to arrive, Update switches the
 * enemy to Attacking, and OnMeleeAttack then decides whether the hit lands. Once it has attacked,
 * the enemy claims victory when the player gets past it.
 */
using UnityEngine;

public class MeleeBehaviour : EnemyBehaviour
{
	[SerializeField]
	private TriggerTracker _attackTrigger;

	[SerializeField]
	private float _attackTimeDistance = 1f;

	private AnimationTree _animationTree;

	private Enemy _enemy;

	private bool _attacked;

	private void Awake()
	{
		_enemy = GetComponent<Enemy>();
		_animationTree = _enemy.animationTree;
	}

	private void OnMeleeAttack(string message)
	{
		Rhino player = GameController.instance.player;
		// Damage is dealt only when the player's current move is not one this enemy is vulnerable
		// to and a Player-tagged collider is inside the attack trigger; the attack is marked done
		// either way.
		if (player.stateMachine.state != Rhino.State.Sliding || !_enemy.vulnerableToSlide)
		{
			if (player.stateMachine.state != Rhino.State.Charging || !_enemy.vulnerableToCharge)
			{
				if (player.stateMachine.state != Rhino.State.Slamming || !_enemy.vulnerableToJump)
				{
					bool playerTouching = false;
					foreach (Collider touchingCollider in _attackTrigger.touchingColliders)
					{
						if (touchingCollider.tag == "Player")
						{
							playerTouching = true;
							break;
						}
					}
					if (playerTouching)
					{
						GameController.instance.player.ReduceHealth(gameObject, 1, true, false);
						_enemy.stateMachine.state = Enemy.State.Victory;
						if (GameController.instance.player.isAlive)
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
						}
						else
						{
							_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
						}
					}
				}
			}
		}
		DebugUtils.Log("OnMeleeAttack()");
		_attacked = true;
	}

	private void Update()
	{
		Rhino player = GameController.instance.player;
		// Never while the player slides or charges, and only once per enemy because _attacked is
		// never reset.
		if (_enemy.stateMachine.state == Enemy.State.Active && !_attacked && player.stateMachine.state != Rhino.State.Sliding && player.stateMachine.state != Rhino.State.Charging && _enemy.timeToPlayer < _attackTimeDistance)
		{
			_enemy.stateMachine.state = Enemy.State.Attacking;
		}
		// Victory after the attack when a living player is more than one unit to the right of the
		// enemy.
		if (player.isAlive && _enemy.stateMachine.state != Enemy.State.Dead && _enemy.stateMachine.state != Enemy.State.Victory && _attacked && player.transform.position.x > transform.position.x + 1f)
		{
			_enemy.stateMachine.state = Enemy.State.Victory;
			_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
		}
	}
}
