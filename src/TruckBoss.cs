/*
 * Runs a truck boss chase. After the player enters the activation trigger while the game is
 * running, the truck drives along +x, matching speed to a point ahead of the player, and the
 * poacher on it throws or shoots. FSM<State> drives per-state coroutines while OnStateEnter
 * applies exit and entry effects. The desired gap shrinks over time until the truck turns
 * vulnerable for a spell; a player collision while Active costs a hit point and leads through Hit
 * and NextPoacher back to Active, or to Dead at zero. The poacher type in use is chosen by hit
 * points lost.
 */
using UnityEngine;
using System.Collections;
using Framework;

public class TruckBoss : MonoBehaviour {
	[System.Serializable]
	public class PoacherType {
		public CharacterSkin skin;
		public AttackType attackType;
		public GameObject projectilePrefab;
		public Transform laserSightRoot;
		public Transform muzzlePosition;
		public bool useDartGunAim = false;
		public bool spawnHornbill = false;
		public float timeBetweenAttacks = 3f;
		public float laserShowTime = 1f;
		public Vector3 aimOffset = Vector3.zero;
		public string shootSoundEvent = string.Empty;
		public string throwSoundEvent = string.Empty;
	}
	
	public enum AttackType {
		Thrown,
		Shot
	}
	
	/// <summary>
	/// Ramming counts only in Active; NextPoacher returns to Active through OnNextPoacherArrived.
	/// </summary>
	public enum State {
		Idle,
		Active,
		Hit,
		Dead,
		NextPoacher
	}
	
	[SerializeField] GameObject _poacher;
	[SerializeField] Renderer _poacherRenderer;
	[SerializeField] AnimationTree _poacherAnimationTree;
	[SerializeField] AnimationTree _truckAnimationTree;
	[SerializeField] TriggerTracker _activationTrigger;
	[SerializeField] GameObject[] _wheels;
	[SerializeField] Transform _cameraLimiter;
	[SerializeField] Transform _throwingHand;
	[SerializeField] ParticleSystem _exhaustParticles;
	[SerializeField] ParticleSystem _blackExhaustParticles;
	[SerializeField] ParticleSystem _explosionParticles;
	[SerializeField] ParticleSystem[] _smokeParticles;
	[SerializeField] ParticleSystem[] _fireParticles;
	
	[SerializeField] PoacherType[] _poacherDetails;
	
	[SerializeField] int _startingHitPoints = 3;
	[SerializeField] float _startingVelocity = 10;
	[SerializeField] float _minVelocity = 8;
	[SerializeField] float _maxVelocity = 16;
	[SerializeField] float _maxVelocityWhenVulnerable = 11f;
	[SerializeField] float _acceleration = 1;
	
	[SerializeField] float _maxPlayerDistance = 20;
	[SerializeField] float _minPlayerDistance = 8;
	[SerializeField] float _wheelRadius = 1f;
	[SerializeField] float _timeToVulnerable = 15;
	[SerializeField] float _vulnerableDuration = 5;
	[SerializeField] float _timeBetweenAttacks = 2;
	[SerializeField] float _recoveryTime = 2;
	[SerializeField] float _aimSpeed = 25;
	[SerializeField] float _minAimAngle = 15;
	[SerializeField] float _maxAimAngle = 30;
	[SerializeField] float _minDartAimAngle = 8;
	[SerializeField] float _maxDartAimAngle = 40;
	
	[SerializeField] Transform _aimTransform;
	[SerializeField] LaserSight _laserSight;
	[SerializeField] GameObject _hornbillPrefab;
	[SerializeField] Animation[] _animationsToPlayOnActivate;
	[SerializeField] Transform _ramEffectRoot;
	[SerializeField] GameObject _ramEffectPrefab;
	
	public FSM<State> stateMachine;
	
	float _velocity;
	/// <summary>
	/// -1 means no engine loop is playing; otherwise holds the handle needed to stop it.
	/// </summary>
	int _engineSoundLoop = -1;
	/// <summary>
	/// Shrinks toward _minPlayerDistance; reaching it toggles vulnerability.
	/// </summary>
	[SerializeField] float _desiredPlayerDistance = 10;
	bool _vulnerable;
	
	Vector3 _poacherLocalPosition;
	/// <summary>
	/// Truck position when hit or killed, used by FixedUpdate to leave the poacher behind.
	/// </summary>
	Vector3 _positionOnHit;
	
	[SerializeField] int _debugHitpoints = 3;
	/// <summary>
	/// When set, UpdateAim uses _debugAimAngle instead of the angle to the player, still clamped.
	/// </summary>
	[SerializeField] bool _debugAim;
	[SerializeField] float _debugAimAngle;
	
	int _hitPoints;
	GameTimer _attackTimer;
	GameTimer _vulnerableTimer;
	
	bool _unanchorPoacherPosition;
	
	public int startingHitPoints {
		get { return _startingHitPoints; }
	}
	
	public int hitPoints {
		get { return _hitPoints; }
	}
	
	/// <summary>
	/// Activation requires a Player-tagged collider while Idle and the game Running; the helicopter
	/// sound fires only when activation animations exist.
	/// </summary>
	void Awake() {
		stateMachine = new FSM<State>(State.Idle);
		stateMachine.onStateEnter += OnStateEnter;
		stateMachine.onStateUpdate[State.Idle] = IdleUpdate;
		stateMachine.onStateUpdate[State.Active] = ActiveUpdate;
		stateMachine.onStateUpdate[State.Hit] = HitUpdate;
		stateMachine.onStateUpdate[State.Dead] = DeadUpdate;
		stateMachine.onStateUpdate[State.NextPoacher] = NextPoacherUpdate;
		
		_activationTrigger.onTriggerEnter += (Collider other) => {
			if(other.tag == "Player" && stateMachine.state == State.Idle && GameController.instance.stateMachine.state == GameController.State.Running) {
				stateMachine.state = State.Active;
				foreach(Animation animation in _animationsToPlayOnActivate) {
					animation.Play();
				}
				if(_animationsToPlayOnActivate.Length > 0) {
					SoundController.FireEvent("Ambient_Helicopter");
				}
			}
		};
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(stateMachine.UpdateRoutine());
		
		// Starting at the far distance gives the full _timeToVulnerable before the first
		// vulnerability.
		_desiredPlayerDistance = _maxPlayerDistance;
		_vulnerable = false;
		
		_attackTimer = new GameTimer(_timeBetweenAttacks);
		_attackTimer.StartTimer();
		
		// Measures how long vulnerability lasts; ActiveUpdate advances it only while vulnerable.
		_vulnerableTimer = new GameTimer(_vulnerableDuration);
		_vulnerableTimer.StartTimer();
		
		_poacherLocalPosition = _poacher.transform.localPosition;
		
		_hitPoints = _startingHitPoints;
		
		_exhaustParticles.Play();
		_blackExhaustParticles.Stop();
		_explosionParticles.Stop();
		foreach(ParticleSystem particles in _fireParticles)
			particles.Stop();
		foreach(ParticleSystem particles in _smokeParticles)
			particles.Stop();
	
		_laserSight.enabled = false;
		
		// Must follow the timer setup, since it sets the attack timer length.
		SetupNewPoacher();
	}
	
	void OnDestroy() {
		if(_engineSoundLoop != -1) {
			SoundController.FireEvent("Truck_EngineLoop_Stop", _engineSoundLoop);
		}
	}
		
	/// <summary>
	/// Targets the point one second ahead of the player plus _desiredPlayerDistance, clamps the
	/// needed speed, then eases _velocity toward it by _acceleration per second. Example: player at
	/// 0 moving 10, distance 20, truck at 15: target 30, need 15, within 8..16, or capped to 11
	/// when vulnerable.
	/// </summary>
	void AdjustVelocityToPlayer() {
		// Predict where the player is going to be in the future, so that we can get there at the same time
		float dt = 1.0f;
		float playerPositionInDt = GameController.instance.player.rigidbody.position.x + GameController.instance.player.rigidbody.velocity.x * dt;
		float desiredTargetPositionInDt = playerPositionInDt + _desiredPlayerDistance;
		float maxVelocity = _vulnerable ? _maxVelocityWhenVulnerable : _maxVelocity;
		float requiredVelocityForPositionInDt = Mathf.Clamp((desiredTargetPositionInDt - transform.position.x) / dt, _minVelocity, maxVelocity);
		// Once the player dies the truck pulls away at full speed, ignoring the vulnerable cap.
		if(!GameController.instance.player.isAlive) {
			requiredVelocityForPositionInDt = _maxVelocity;
		}
		_velocity = Mathf.MoveTowards(_velocity, requiredVelocityForPositionInDt, _acceleration * Time.deltaTime);
	}
	
	/// <summary>
	/// Seconds for the desired distance to reach the minimum at AdjustDesiredPlayerDistance's rate.
	/// With defaults the rate is (20-8)/15 = 0.8, so from 10 it takes 2.5 s.
	/// </summary>
	float EstimateTimeUntilVulnerable() {
		float velocity = (_maxPlayerDistance - _minPlayerDistance) / _timeToVulnerable;
		return Mathf.Abs(_desiredPlayerDistance - _minPlayerDistance) / velocity;
	}
	
	void MakeVulnerable() {
		_vulnerableTimer.Reset();
		_vulnerable = true;
		_poacherAnimationTree.SendRequest("ToTaunting");
	}
	
	/// <summary>
	/// Shrinks the distance at a fixed rate; at the minimum it starts vulnerability, or, once the
	/// vulnerable timer has finished, ends it and resets the distance to maximum so the truck pulls
	/// ahead again.
	/// </summary>
	void AdjustDesiredPlayerDistance() {
		float velocity = (_maxPlayerDistance - _minPlayerDistance) / _timeToVulnerable;
		_desiredPlayerDistance = Mathf.MoveTowards(_desiredPlayerDistance, _minPlayerDistance, Time.deltaTime * velocity);
		if(Mathf.Abs(_desiredPlayerDistance - _minPlayerDistance) < 0.1f) {
			if(_vulnerable) {
				if(_vulnerableTimer.hasFinished) {
					_vulnerable = false;
					_desiredPlayerDistance = _maxPlayerDistance;
					
					_poacherAnimationTree.SendRequest("ToStanding");
				}
			}
			else {
				MakeVulnerable();
			}
		}
	}
	
	/// <summary>
	/// Spawns the current poacher's projectile near the hand and, if it has a rigidbody, gives it a
	/// random left-and-up velocity and spin.
	/// </summary>
	void OnThrow(string parameter) {
		DebugUtils.Log("Throwing projectile");
		
		// Spawn point is offset one unit right and up from the hand.
		Vector3 spawnPosition = _throwingHand.position + Vector3.right + Vector3.up;
		GameObject projectilePrefab = GetCurrentPoacherType().projectilePrefab;
		GameObject newGO = Instantiate(projectilePrefab, spawnPosition, projectilePrefab.transform.rotation) as GameObject;

		if(newGO.rigidbody != null) {
			// Integer Random.Range excludes the upper bound, so torque components run from -10 to 9.
			newGO.rigidbody.AddForce(new Vector3(Random.Range(-1f, 0f), Random.Range(0f, 1f), 0), ForceMode.VelocityChange);
			newGO.rigidbody.AddTorque(
				new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10)), ForceMode.VelocityChange);
		}
		if(GetCurrentPoacherType().throwSoundEvent != string.Empty) {
			SoundController.FireEvent(GetCurrentPoacherType().throwSoundEvent);
		}
	}
	
	/// <summary>
	/// Ignored outside NextPoacher, so a stray call cannot restart attacks from another state.
	/// </summary>
	void OnNextPoacherArrived(string parameter) {
		if(stateMachine.state == State.NextPoacher) {
			stateMachine.state = State.Active;	
		}
	}

	/// <summary>
	/// Clamps the elevation toward the player plus aimOffset to the poacher's range, turns toward
	/// it at _aimSpeed degrees per second, then yaws to the target's z. aimAngle is normalized
	/// within the range: with 15..30, angle 20 gives 0.33.
	/// </summary>
	void UpdateAim() {
		Vector3 playerCentre = GameController.instance.player.rigidbody.position + GetCurrentPoacherType().aimOffset;
		Vector3 toTargetVector = playerCentre - _aimTransform.position;
		
		// Negated components measure from -x, so a player behind and below the truck yields a
		// positive angle.
		float verticalAngle = Mathf.Rad2Deg * Mathf.Atan2(-toTargetVector.y, -toTargetVector.x);
		
		float minAimAngle = GetCurrentPoacherType().useDartGunAim ? _minDartAimAngle : _minAimAngle;
		float maxAimAngle = GetCurrentPoacherType().useDartGunAim ? _maxDartAimAngle : _maxAimAngle;
		
		if(_debugAim)
			verticalAngle = _debugAimAngle;
		
		verticalAngle = Mathf.Clamp(verticalAngle, minAimAngle, maxAimAngle);

		// Starting from the current pitch lets MoveTowardsAngle limit each frame's turn and handle
		// wrap-around.
		float currentAimAngle = _aimTransform.rotation.eulerAngles.x;
		verticalAngle = Mathf.MoveTowardsAngle(currentAimAngle, verticalAngle, Time.deltaTime * _aimSpeed);
		
		float horizontalAngle = Mathf.Rad2Deg * Mathf.Atan2(-toTargetVector.z, -toTargetVector.x);
		
		Quaternion newRotation = Quaternion.Euler(verticalAngle, 270, 0);
		newRotation *= Quaternion.AngleAxis(-horizontalAngle, Vector3.up);

		_aimTransform.rotation = newRotation;
		
		_laserSight.rootPosition = GetCurrentPoacherType().laserSightRoot;
		
		_poacherAnimationTree.SendRequest("ToAiming");
		if(GetCurrentPoacherType().useDartGunAim) {
			_poacherAnimationTree.SendRequest("ToAimingDartGun");
		}
		else {
			_poacherAnimationTree.SendRequest("ToAimingGun");
		}
		_poacherAnimationTree.ControlVariables.SetValue("aimAngle", (verticalAngle - minAimAngle) / (maxAimAngle - minAimAngle));
	}
	
	/// <summary>
	/// Shot fires at once; Thrown only starts the animation, and the projectile comes from OnThrow.
	/// </summary>
	void Attack() {
		DebugUtils.Log("Attack!");
		if(GetCurrentPoacherType().attackType == AttackType.Shot) {
			ShootProjectile();
			return;
		}
		else if(GetCurrentPoacherType().attackType == AttackType.Thrown) {
			_poacherAnimationTree.SendRequest("ToAttacking");
			return;
		}
	}
	
	void ShootProjectile() {
		Quaternion aimRotation = _aimTransform.rotation;
		Instantiate(GetCurrentPoacherType().projectilePrefab, GetCurrentPoacherType().muzzlePosition.position, aimRotation);
		
		_poacherAnimationTree.SendRequest("ToShooting");
		
		if(GetCurrentPoacherType().shootSoundEvent != string.Empty) {
			SoundController.FireEvent(GetCurrentPoacherType().shootSoundEvent);
		}
	}
	
	/// <summary>
	/// Applies leaving actions for oldState first, then entering actions for newState.
	/// </summary>
	void OnStateEnter(State oldState, State newState) {
		switch(oldState) {
		// Leaving Idle means activation: starting speed, camera limit, detaching from the parent,
		// and the engine loop.
		case State.Idle:
			_velocity = _startingVelocity;
			GameController.instance.gameCamera.limit = _cameraLimiter;
			transform.parent = null;
			_engineSoundLoop = SoundController.FireEvent("Truck_EngineLoop_Start");
			break;
		case State.Hit:
			break;
		case State.Active:
			_laserSight.enabled = false;
			break;
		}

		DebugUtils.Log("Truck changing from state " + oldState.ToString() + " to " + newState.ToString());
		switch(newState) {
		case State.Idle:	
			break;
		case State.Active:
			_unanchorPoacherPosition = false;
			_vulnerable = false;
			_attackTimer.Reset();
			break;
		// Hit points have already dropped, so SetupNewPoacher picks the next poacher's type.
		case State.NextPoacher:
			SetupNewPoacher();
			_poacherAnimationTree.SendRequest("ToWalking");
			break;
		case State.Hit:
			// With 3 starting points, the first hit leaves 2 and adds smoke, the second leaves 1
			// and adds fire.
			if(_hitPoints == 2) {
				foreach(ParticleSystem particles in _smokeParticles) {
					particles.Play();
				}
				_exhaustParticles.Stop();
			}
			if(_hitPoints == 1) {
				foreach(ParticleSystem particles in _fireParticles) {
					particles.Play();
				}
				_exhaustParticles.Stop();
			}
			_poacherAnimationTree.SendRequest("ToFalling");
			_truckAnimationTree.SendRequest("ToRammed");
			_positionOnHit = transform.position;
			_unanchorPoacherPosition = true;
			break;
		case State.Dead:
			foreach(ParticleSystem particles in _smokeParticles) {
				particles.Stop();
			}
			foreach(ParticleSystem particles in _fireParticles) {
				particles.Stop();
			}
			_exhaustParticles.Stop();
			_blackExhaustParticles.Stop();
			_poacherAnimationTree.SendRequest("ToFalling");
			_truckAnimationTree.SendRequest("ToExploding");
			_positionOnHit = transform.position;
			_unanchorPoacherPosition = true;
			break;
		}
	}
	
	IEnumerator IdleUpdate() {
		// dis nothing
		yield break;
	}
	
	/// <summary>
	/// With 3 s between attacks and 1 s show time, laser alpha is 0 until 2 s, 0.5 at 2.5 s, and
	/// aiming freezes from 2 s so the shot follows the line last shown.
	/// </summary>
	IEnumerator ActiveUpdate() {
		AdjustVelocityToPlayer();
		AdjustDesiredPlayerDistance();
		if(!GameController.instance.player.isAlive) {
			_laserSight.enabled = false;
			yield break;
		}
			
		if(_vulnerable) {
			_poacherAnimationTree.SendRequest("ToTaunting");
			_laserSight.enabled = false;
			_attackTimer.Reset();
			_vulnerableTimer.Update(Time.deltaTime);
		}
		else {
			PoacherType currentPoacherType = GetCurrentPoacherType();
			if(currentPoacherType.attackType == AttackType.Shot) {
				_laserSight.enabled = true;
				float laserShowStartTime = currentPoacherType.timeBetweenAttacks - currentPoacherType.laserShowTime;
				Color laserColor = new Color(1, 1, 1, Mathf.Clamp01(((_attackTimer.GetTimePassed()) - laserShowStartTime) / (_attackTimer.GetTimerLength() - laserShowStartTime)));
				_laserSight.color = laserColor;
				if(_attackTimer.GetTimePassed() < laserShowStartTime) {
					UpdateAim();
				}
			}
			if(_attackTimer.hasFinished) {
				Attack();
				_attackTimer.Reset();
				// If the next attack would come after vulnerability is due, vulnerability starts
				// now.
				if(_attackTimer.GetTimeRemaining() > EstimateTimeUntilVulnerable()) {
					MakeVulnerable();
				}
			}
		}
		_attackTimer.Update(GameTime.deltaTime);
	}
	
	/// <summary>
	/// Paces the player for _recoveryTime seconds, then switches to NextPoacher.
	/// </summary>
	IEnumerator HitUpdate() {
		float t = 0;
		while(t < _recoveryTime) {
			AdjustVelocityToPlayer();
			yield return null;
			t += Time.deltaTime;
		}
		stateMachine.state = State.NextPoacher;
	}
	
	/// <summary>
	/// Keeps the poacher offset for 0.1 s, then snaps it back and paces the player until
	/// OnNextPoacherArrived.
	/// </summary>
	IEnumerator NextPoacherUpdate() {
		_unanchorPoacherPosition = true;
		yield return new WaitForSeconds(0.1f);
		_unanchorPoacherPosition = false;
		
		while(true) {
			AdjustVelocityToPlayer();
			yield return null;
		}
	}
	
	/// <summary>
	/// After 2 s ends the level unless this is the final boss, frees the camera, and destroys
	/// itself once the level is no longer a boss level.
	/// </summary>
	IEnumerator DeadUpdate() {
		yield return new WaitForSeconds(2);
		if(SessionController.instance.currentLevel.type != LevelSettings.Level.Type.FinalBoss) {
			GameController.instance.EndLevel();
		}
		GameController.instance.gameCamera.limit = null;
		// Sit here forever; the gameObject is destroyed once the current level is no longer a boss level.
		while(true) {
			if(!SessionController.instance.currentLevel.isBoss) {
				Destroy(gameObject);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Loses one hit point, floored at 0. At 0, goes to Dead, disables the collider so contacts
	/// stop, and stops the engine loop once; otherwise goes to Hit.
	/// </summary>
	void HitByPlayer() {
		_desiredPlayerDistance = _maxPlayerDistance;
		_vulnerable = false;
		
		GameController.instance.player.TriggerRam(true);
		Instantiate(_ramEffectPrefab, _ramEffectRoot.position, Quaternion.identity);

		_hitPoints = Mathf.Max(0, _hitPoints - 1);
		if(_hitPoints == 0) {
			stateMachine.state = State.Dead;
			collider.enabled = false;
			if(_engineSoundLoop != -1) {
				SoundController.FireEvent("Truck_EngineLoop_Stop", _engineSoundLoop);
				_engineSoundLoop = -1;
			}
			SoundController.FireEvent("Truck_Explode");
		}
		else { 
			stateMachine.state = State.Hit;	
			SoundController.FireEvent("Truck_BackFire");
			SoundController.FireEvent("Truck_Breakdown");
		}
	}
	
	void OnCollisionEnter(Collision details) {
		if(details.gameObject.tag == "Player" && stateMachine.state == State.Active) {
			HitByPlayer();
		}
	}
	
	/// <summary>
	/// While unanchored, the poacher's offset subtracts the truck's travel since the hit: 5 units
	/// on, it sits 5 units further back.
	/// </summary>
	void FixedUpdate () {
		transform.position += Vector3.right * _velocity * Time.deltaTime;
		
		if(_unanchorPoacherPosition) {
			_poacher.transform.localPosition = _poacherLocalPosition - (transform.position - _positionOnHit);
		}
		else {
			_poacher.transform.localPosition = _poacherLocalPosition;
		}
	}
	
	/// <summary>
	/// Spin comes from absolute x, so all wheels share one angle: with radius 1, x = 3.14 gives
	/// about -180 degrees.
	/// </summary>
	void LateUpdate() {
		// Wheel spin derives from x position, over the wheel radius, converted to degrees.
		Quaternion desiredRotation = Quaternion.Euler(Mathf.Rad2Deg * -transform.position.x / _wheelRadius, 0, 0);
		foreach(GameObject wheel in _wheels) {
			wheel.transform.localRotation = desiredRotation;
		}
	}
	
	/// <summary>
	/// Hit points lost index the list: starting at 3 with 1 left gives index 2. Out-of-range
	/// indices fall back to the first entry.
	/// </summary>
	PoacherType GetCurrentPoacherType() {
		int poacherIndex = _startingHitPoints - _hitPoints;
		if(poacherIndex >= 0 && poacherIndex < _poacherDetails.Length) {
			return _poacherDetails[poacherIndex];
		}
		else {
			return _poacherDetails[0];	
		}
	}
	
	/// <summary>
	/// Runs from Start and on entering NextPoacher, so skin and attack timing follow the current
	/// damage.
	/// </summary>
	void SetupNewPoacher() {
		// Get poacher details
		PoacherType poacherType = GetCurrentPoacherType();
		
		// Skin poacher	
		poacherType.skin.Reskin(_poacher);
		
		// Set attack timer
		_attackTimer.SetTimerLength(poacherType.timeBetweenAttacks);
		_attackTimer.Reset();
		
		// Spawn hornbill if there is no hornbill
		if(_hornbillPrefab != null && poacherType.spawnHornbill && GameController.instance.player.currentHornbill == null) {
			Instantiate(_hornbillPrefab, transform.position + Vector3.up * 10, Quaternion.identity);
		}
	}
}
