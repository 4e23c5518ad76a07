/*
 * Gives an enemy a single ranged shot. Update switches an Active enemy to Attacking when the
 * player is less than _attackTimeDistance seconds away. OnWeaponFire then spawns the projectile,
 * shows the muzzle flash and returns the enemy to Active. Because _shotProjectile stays set, the
 * enemy never attacks again; hurting or killing the player makes it celebrate, and a later death
 * trigger hit turns that into victory.
 */
using System.Collections;
using UnityEngine;

public class ShootingBehaviour : EnemyBehaviour
{
	[SerializeField]
	private GameObject _projectilePrefab;

	[SerializeField]
	private Transform _shootPosition;

	[SerializeField]
	private bool _hideOnFire;

	[SerializeField]
	private bool _copyRotation;

	[SerializeField]
	private float _attackTimeDistance = 1f;

	[SerializeField]
	private GameObject _muzzleFlash;

	[SerializeField]
	private float _muzzleFlashDuration = 0.3f;

	private bool _shotProjectile;

	private Enemy _enemy;

	private AnimationTree _animationTree;

	private void Awake()
	{
		_enemy = GetComponent<Enemy>();
		_animationTree = _enemy.animationTree;
		if (_muzzleFlash != null)
		{
			// The flash starts hidden; ShowMuzzleFlash shows it for _muzzleFlashDuration seconds
			// after each shot.
			_muzzleFlash.renderer.enabled = false;
		}
	}

	private void Update()
	{
		if (_enemy.stateMachine.state == Enemy.State.Active && !_shotProjectile && _enemy.timeToPlayer < _attackTimeDistance)
		{
			_enemy.stateMachine.state = Enemy.State.Attacking;
		}
	}

	private void Fire()
	{
		GameObject projectile = Instantiate(_projectilePrefab) as GameObject;
		projectile.transform.position = _shootPosition.position;
		if (_copyRotation)
		{
			projectile.transform.rotation = _shootPosition.rotation;
		}
		else
		{
			// Without copied rotation the projectile faces the negative x axis, toward the
			// approaching player.
			projectile.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
		}
		// The owner is set on whichever of Projectile or BulletTracer the prefab has.
		Projectile projectileComponent = projectile.GetComponent<Projectile>();
		if (projectileComponent != null)
		{
			projectileComponent.owner = gameObject;
		}
		BulletTracer tracer = projectile.GetComponent<BulletTracer>();
		if (tracer != null)
		{
			tracer.owner = gameObject;
		}
		_shotProjectile = true;
		if (_hideOnFire)
		{
			_shootPosition.gameObject.active = false;
		}
		StartCoroutine(ShowMuzzleFlash());
	}

	private IEnumerator ShowMuzzleFlash()
	{
		if (_muzzleFlash != null)
		{
			_muzzleFlash.renderer.enabled = true;
			yield return new WaitForSeconds(_muzzleFlashDuration);
			_muzzleFlash.renderer.enabled = false;
		}
		yield break;
	}

	private void OnWeaponFire()
	{
		DebugUtils.Log("OnWeaponFire");
		Fire();
		// Dead or victorious enemies keep their state; otherwise firing ends the attack.
		if (_enemy.stateMachine.state != Enemy.State.Dead && _enemy.stateMachine.state != Enemy.State.Victory)
		{
			_enemy.stateMachine.state = Enemy.State.Active;
		}
	}

	public override void OnDeathTriggerHit()
	{
		// Only Active or Celebrating enemies switch, sending StopCelebration to the animation tree
		// before the victory direction is set.
		if (_enemy.stateMachine.state == Enemy.State.Active || _enemy.stateMachine.state == Enemy.State.Celebrating)
		{
			_enemy.stateMachine.state = Enemy.State.Victory;
			_animationTree.SendRequest("StopCelebration");
			_animationTree.ControlVariables.SetValue("victoryDirection", 1f);
		}
	}

	private void HurtPlayer()
	{
		if (_enemy.stateMachine.state != Enemy.State.Dead)
		{
			_enemy.stateMachine.state = Enemy.State.Celebrating;
			_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
		}
	}

	private void KilledPlayer()
	{
		if (_enemy.stateMachine.state != Enemy.State.Dead)
		{
			_enemy.stateMachine.state = Enemy.State.Celebrating;
			_animationTree.ControlVariables.SetValue("victoryDirection", -1f);
		}
	}
}
