/*
 * Makes an enemy run along the ground while Active, once it has received OnTurnAndRun. It claims
 * victory if the player touches its death trigger while it is still Active, or gets more than
 * three units past it.
 */
using UnityEngine;

public class RunningBehaviour : EnemyBehaviour
{
	[SerializeField]
	private float _runSpeed;

	[SerializeField]
	private AnimationTree _animationTree;

	private Enemy _enemy;

	private FollowGround _followGround;

	private bool _startRunning;

	private void Awake()
	{
		_enemy = GetComponent<Enemy>();
		_followGround = GetComponent<FollowGround>();
	}

	private void FixedUpdate()
	{
		if (_enemy.stateMachine.state == Enemy.State.Active && _startRunning)
		{
			// Inside FixedUpdate deltaTime is the fixed step, so this moves _runSpeed units per
			// second before re-placing the enemy through FollowGround.
			transform.position += new Vector3(_runSpeed * Time.deltaTime, 0f, 0f);
			_followGround.SetPosition();
		}
	}

	public override void OnDeathTriggerHit()
	{
		if (_enemy.stateMachine.state == Enemy.State.Active)
		{
			_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
			_enemy.stateMachine.state = Enemy.State.Victory;
		}
	}

	private void Update()
	{
		Rhino player = GameController.instance.player;
		if (GameController.instance.stateMachine.state == GameController.State.Running && player.isAlive && _enemy.stateMachine.state != Enemy.State.Dead && _enemy.stateMachine.state != Enemy.State.Victory && player.transform.position.x > transform.position.x + 3f)
		{
			_enemy.stateMachine.state = Enemy.State.Victory;
			_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
		}
	}

	private void OnTurnAndRun()
	{
		_startRunning = true;
	}
}
