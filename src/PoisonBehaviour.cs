/*
 * Gives a poison enemy a spray aimed either high or low, chosen at random in Start. The unused
 * cloud is shut off at once and the used one when the enemy dies or wins. HurtPlayer and
 * KilledPlayer turn the enemy to victory and play the damage sound.
 */
using UnityEngine;

public class PoisonBehaviour : EnemyBehaviour
{
	[SerializeField]
	private GameObject _upperCloud;

	[SerializeField]
	private GameObject _lowerCloud;

	[SerializeField]
	private bool _useUpper = true;

	private Enemy _enemy;

	private AnimationTree _animationTree;

	private void Awake()
	{
		_enemy = GetComponent<Enemy>();
		_animationTree = _enemy.animationTree;
	}

	private void Start()
	{
		// Random.Range with ints excludes 100, so values 0 to 49 pick the upper cloud, an even
		// split; sprayDirection is 0 for upper and 1 for lower.
		_useUpper = Random.Range(0, 100) < 50;
		_enemy.stateMachine.onStateEnter += EnemyOnStateEnter;
		DisableCloud((!_useUpper) ? _upperCloud : _lowerCloud);
		_animationTree.ControlVariables.SetValue("sprayDirection", _useUpper ? 0 : 1);
	}

	private void DisableCloud(GameObject cloud)
	{
		foreach (ParticleSystem particleSystem in cloud.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Stop();
		}
		// Stops every child particle system and moves the cloud to layer 0.
		cloud.layer = 0;
	}

	private void EnemyOnStateEnter(Enemy.State oldState, Enemy.State newState)
	{
		if (newState == Enemy.State.Dead || newState == Enemy.State.Victory)
		{
			DisableCloud((!_useUpper) ? _lowerCloud : _upperCloud);
		}
	}

	private void HurtPlayer()
	{
		// A dead enemy stays dead, but the damage sound plays either way.
		if (_enemy.stateMachine.state != Enemy.State.Dead)
		{
			_enemy.stateMachine.state = Enemy.State.Victory;
			_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
		}
		SoundController.FireEvent("Poacher_Poison_Damage");
	}

	private void KilledPlayer()
	{
		if (_enemy.stateMachine.state != Enemy.State.Dead)
		{
			_enemy.stateMachine.state = Enemy.State.Victory;
			_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
		}
		SoundController.FireEvent("Poacher_Poison_Damage");
	}
}
