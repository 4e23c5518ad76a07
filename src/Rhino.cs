/*
 * Runs the player rhino as a finite state machine of movement, combat and cutscene states, with
 * its physics in FixedUpdate and its input in Update. Each state's coroutine sets targets such as
 * _targetRunSpeed and _targetRotation. FixedUpdate turns those targets into velocity changes, rail
 * depth steering and extra gravity, and its ground probes feed _onGround back to the states.
 * OnStateEnter handles leaving and entering states: colliders, animation requests, facial textures
 * and the camera target. Airborne states simulate the trajectory on both rails to pick a landing
 * rail and a slam target, and falls and spikes lead into ReduceHealth and a recovery search along
 * +x.
 */
using UnityEngine;
using System.Collections;
using Framework;

[AddComponentMenu("Rhino/Game/Rhino")]
public class Rhino : MonoBehaviour
{
    public enum State
    {
       Idle,
       Running,
       Jumping,
       Falling,
       Slamming,
       Sliding,
       Hurt,
       Charging,
       Recovering,
       SpikeDeath,
       Dead,
       SmashCamp,
       FlowerSequence,
       LevelFinished,
    }

    /// <summary>
    /// Two depth lanes. FixedUpdate eases z toward GameController's farRailDepth for Background and
    /// nearRailDepth for Foreground.
    /// </summary>
    public enum Rail
    {
       Background,
       Foreground
    }

    #region Inspector members
    [SerializeField]
    Renderer _renderer;
    [SerializeField]
    AnimationTree _animationTree;
    [SerializeField]
    Collider _defaultCollider;
    [SerializeField]
    Collider _slidingCollider;
    [SerializeField]
    float _acceleration = 5.0f;
    [SerializeField]
    float _deceleration = 1.0f;
    [SerializeField]
    float _maxAirSpeed = 5.0f;
    [SerializeField]
    float _minRunSpeed = 2f;
    [SerializeField]
    float _averageRunSpeed = 3.0f;
    [SerializeField]
    float _maxRunSpeed = 5.0f;
    [SerializeField]
    float _rotateSpeed = 20.0f;
    [SerializeField]
    float _jumpingAirDuration = 1.0f;
    [SerializeField]
    float _jumpSpeed = 5.0f;
    [SerializeField]
    float _slideDuration = 1.0f;
    [SerializeField]
    float _chargeDuration = 1.0f;
    [SerializeField]
    float _depthChangeDuration = 0.25f;
    [SerializeField]
    float _hurtDuration = 1.0f;
    [SerializeField]
    float _hurtKnockbackDistance = 5.0f;
    [SerializeField]
    float _slamForce = 2.0f;
    [SerializeField]
    float _extraGravityStrength = 2.0f;
    [SerializeField]
    float _extraFallingAcceleration = 1.0f;
    [SerializeField]
    float _probeSpan = 1.0f;
    [SerializeField]
    float _recoverDuration = 1.0f;
    [SerializeField]
    float _recoverySpace = 2.0f;
    [SerializeField]
    int _maxHealthPoints = 3;
    [SerializeField]
    float _invunerableDuration = 1.0f;
    [SerializeField]
    float _enemyHitInvunerableDuration = 0.25f;
    [SerializeField]
    int _physicsPredictionFrequency = 4;
    [SerializeField]
    int _physicsGroundDeterminationFrequency = 5;
    [SerializeField]
    AT_State _treeResetState;
    #endregion

    public Transform hornbillSaddle;

    /// <summary>
    /// Ground-aligned rotation written by the states and by landing prediction. FixedUpdate
    /// multiplies the rail tilt by it and turns toward the result.
    /// </summary>
    Quaternion _targetRotation = Quaternion.identity;
    /// <summary>
    /// Local-x speed that FixedUpdate accelerates toward while grounded in Running, Charging or
    /// Sliding. Each state coroutine rewrites it, mostly to zero in non-moving states.
    /// </summary>
    float _targetRunSpeed;
    Vector3 _groundNormal = Vector3.zero;
    bool _onGround = false;
    bool _inSlidingArea = false;
    GameTimer _jumpTimer, _slideTimer, _chargeTimer, _hurtTimer, _recoveryTimer, _invunerableTimer;
    Enemy _slamTarget = null;
    bool _invunerableFromHurt = false; //!< wheter the invunerability came from hurting player, otherwise it could be from certain enemies (bouncers)
    /// <summary>
    /// Last landing point found by PredictLandingPosition. It gives the airborne ground distance
    /// when the downward probe misses, and it is the origin of the slam target search.
    /// </summary>
    Vector3 _predictedLandingPosition;
    float _distanceToGround;
    /// <summary>
    /// Rail the depth steering aims for. Landing prediction changes it mid-air, and RecoverPlayer
    /// changes it on respawn.
    /// </summary>
    Rail _currentRail;
    Vector3 _knockbackPosition;
    /// <summary>
    /// Flipped on every ram so the ramDirection animation variable alternates between 0 and 0.5.
    /// </summary>
    bool _ramDirection;
    TextureSwapper _textureSwapper;
    Transform _campTransform;
    Vector3 _startingRootOffset; //!< offset from default root position to current initial (when player entered running state) position, used to counteract with root moving animations (vertical moving for example)
    /// <summary>
    /// Countdown shared by JumpingUpdate and FallingUpdate. Landing prediction runs when it is zero
    /// and then refills it, so it runs once every _physicsPredictionFrequency + 1 calls.
    /// </summary>
    int _physicsPredictionCounter;
    int _physicsGroundDeterminationCounter;
    /// <summary>
    /// Bit mask of the Ground layer alone, used by the ground probes, the knockback ray and the
    /// landing rotation ray.
    /// </summary>
    int _groundMask;

    public FSM<State> stateMachine {get; private set;}
    public bool onGround {get {return _onGround;}}
    public int healthPoints {get; private set;}
    public int maxHealthPoints {get {return _maxHealthPoints;}}
    public Hornbill currentHornbill {get; set;}
    public bool isAlive {get {return healthPoints > 0;}}
    /// <summary>
    /// True only while the timer is running and not yet finished. Setting it true resets and
    /// restarts the timer with whatever length it already has, which is why MakeInvunerable sets
    /// the length first.
    /// </summary>
    public bool invunerable
    {
        get {
            return _invunerableTimer.running && !_invunerableTimer.hasFinished;
        }
        private set {
            if (value) {
                _invunerableTimer.Reset();
                _invunerableTimer.StartTimer();
            } else {
                _invunerableTimer.StopTimer();
            }
        }
    }
        
    void Awake()
    {
        // The machine starts in Running. Each state gets its update coroutine here, and
        // OnStateEnter receives every old/new state pair.
        stateMachine = new FSM<State>(State.Running);
        stateMachine.onStateUpdate[State.Idle] = IdleUpdate;
        stateMachine.onStateUpdate[State.Running] = RunningUpdate;
        stateMachine.onStateUpdate[State.Jumping] = JumpingUpdate;
        stateMachine.onStateUpdate[State.Sliding] = SlidingUpdate;
        stateMachine.onStateUpdate[State.Falling] = FallingUpdate;
        stateMachine.onStateUpdate[State.Slamming] = SlammingUpdate;
        stateMachine.onStateUpdate[State.Charging] = ChargingUpdate;
        stateMachine.onStateUpdate[State.Hurt] = HurtUpdate;
        stateMachine.onStateUpdate[State.Recovering] = RecoveringUpdate;
        stateMachine.onStateUpdate[State.SpikeDeath] = SpikeDeathUpdate;
        stateMachine.onStateUpdate[State.Dead] = DeadUpdate;
        stateMachine.onStateUpdate[State.LevelFinished] = LevelFinishedUpdate;
        stateMachine.onStateUpdate[State.SmashCamp] = SmashCampUpdate;
        stateMachine.onStateUpdate[State.FlowerSequence] = FlowerSequenceUpdate;
        stateMachine.onStateEnter += OnStateEnter;

        _jumpTimer = new GameTimer(_jumpingAirDuration);
        _slideTimer = new GameTimer(_slideDuration);
        _chargeTimer = new GameTimer(_chargeDuration);
        _hurtTimer = new GameTimer(_hurtDuration);
        _recoveryTimer = new GameTimer(_recoverDuration);
        _invunerableTimer = new GameTimer(_invunerableDuration);
        _invunerableTimer.StopTimer();

        _textureSwapper = GetComponent<TextureSwapper>();
        
        _physicsPredictionCounter = 0;
        _physicsGroundDeterminationCounter = 0;
        // Single-layer mask: the bit at the Ground layer's index.
        _groundMask = 1 << LayerMask.NameToLayer("Ground");
    }

	void Start()
    {
        // Queued input is handled at once instead of waiting for the next Update. OnDestroy
        // removes this handler.
        if (PlayerControls.hasInstance)
            PlayerControls.instance.onEventQueued += OnInputEventQueued;

        EnableSliderCollider(false);

        _currentRail = Rail.Foreground;
        healthPoints = _maxHealthPoints;
        // Records the root bone's offset from the transform at start. Leaving SmashCamp or
        // FlowerSequence subtracts it to put the transform back under a root bone that animation
        // has moved.
        _startingRootOffset = _animationTree._rootBone.position - transform.position;

        // The FSM's UpdateRoutine runs as a coroutine owned by this component, so it stops if the
        // component is disabled or destroyed.
        StartCoroutine(stateMachine.UpdateRoutine());
    }

    void Update()
    {
        // Charging passes raw x velocity. Other states normalise by _maxRunSpeed and clamp to
        // 0..0.75: with the default 5, a speed of 3 gives 0.6 and a speed of 5 or more gives 0.75.
        if (stateMachine.state == State.Charging)
        {
            _animationTree.ControlVariables.SetValue("velocity", rigidbody.velocity.x);
        }
        else
        {
            _animationTree.ControlVariables.SetValue("velocity", Mathf.Clamp(rigidbody.velocity.x / _maxRunSpeed, 0, 0.75f));
        }

        // Jumping always reports upward motion, so the jump animation doesn't flicker while the
        // jump speed is being enforced.
        if (stateMachine.state == State.Jumping)
        {
            _animationTree.ControlVariables.SetValue("verticalVelocity", 1);
        }
        else
        {
            _animationTree.ControlVariables.SetValue("verticalVelocity", rigidbody.velocity.y);
        }
        
        _animationTree.ControlVariables.SetValue("onGround", _onGround ? 1f : 0);
        
        CheckPlayerInput();

        // Falling below y = -10 costs one point with the death state inhibited. If health remains
        // the player respawns through recovery, otherwise the state goes to Dead. The SpikeDeath
        // check keeps a spike sequence from being interrupted.
        if (transform.position.y < -10 && healthPoints > 0 && stateMachine.state != State.SpikeDeath)
        {
            if (ReduceHealth(null, 1, true, true))
            {
                RecoverPlayer();
                stateMachine.state = State.Recovering;
            }
            else
                stateMachine.state = State.Dead;
        }

        _invunerableTimer.Update(GameTime.deltaTime);
        // Blinks only when the invulnerability came from damage. The renderer is hidden while
        // sin(t*30) is negative, a cycle of about 0.21 s, on real time so pauses don't freeze it.
        _renderer.enabled = invunerable && _invunerableFromHurt ? Mathf.Sin(Time.realtimeSinceStartup * 30.0f) < 0 : true;
    }

    /// <summary>
    /// Keys 1 to 7 swap the face texture to one named expression each.
    /// </summary>
    void DebugExpressions()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
            _textureSwapper.Swap("grin");

        if (Input.GetKeyDown(KeyCode.Alpha2))
            _textureSwapper.Swap("grinSmirk");

        if (Input.GetKeyDown(KeyCode.Alpha3))
            _textureSwapper.Swap("happyGrin");

        if (Input.GetKeyDown(KeyCode.Alpha4))
            _textureSwapper.Swap("happySmirk");

        if (Input.GetKeyDown(KeyCode.Alpha5))
            _textureSwapper.Swap("normal");

        if (Input.GetKeyDown(KeyCode.Alpha6))
            _textureSwapper.Swap("unhappy");

        if (Input.GetKeyDown(KeyCode.Alpha7))
            _textureSwapper.Swap("worry");
    }

    /// <summary>
    /// Casts straight down from 0.1 above the pivot, against Ground only. The centre ray sets
    /// normal, distance and _onGround, where on ground means within 0.5 units.
    /// </summary>
    void DetermineGroundDistance()
    {
        RaycastHit hitInfo;
        Vector3 probeSource = transform.position + transform.up*0.1f; // position a little up so we avoid some of the errors caused by player being below ground level

        if (Physics.Raycast(probeSource, -transform.up, out hitInfo, Mathf.Infinity, _groundMask))
        {
            _groundNormal = hitInfo.normal;
            _onGround = hitInfo.distance < 0.5f; // change it here
            _distanceToGround = hitInfo.distance;
        }
        else // didn't hit anything, so we are certainly in the air
        {
            _groundNormal = Vector3.up;
            _onGround = false;
            _distanceToGround = Mathf.Abs(_predictedLandingPosition.y - probeSource.y);
        }

        // The side probes at ±_probeSpan can only turn _onGround on. They leave the normal and the
        // distance from the centre ray as they are, so standing on an edge still counts as
        // grounded.
        if (!_onGround)
        {
            if (Physics.Raycast(probeSource + transform.right*_probeSpan, -transform.up, out hitInfo, Mathf.Infinity, _groundMask))
                _onGround = hitInfo.distance < 0.5f; // change it here

            if (!_onGround)
            {
                if (Physics.Raycast(probeSource - transform.right * _probeSpan, -transform.up, out hitInfo, Mathf.Infinity, _groundMask))
                    _onGround = hitInfo.distance < 0.5f; // change it here
            }
        }
    }

    void FixedUpdate()
    {
        // Ground probing is throttled. The counter is refilled to the frequency and then counts
        // down to zero, so with the default 5 it probes on every 6th fixed step and _onGround can
        // lag by up to five steps.
        if (_physicsGroundDeterminationCounter == 0)
        {
            DetermineGroundDistance();

            _physicsGroundDeterminationCounter = _physicsGroundDeterminationFrequency;
        }
        else
            _physicsGroundDeterminationCounter--;

        Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        Vector3 globalVelocity = rigidbody.velocity;

        // movement
        if (_onGround && (stateMachine.state == State.Sliding || stateMachine.state == State.Running || stateMachine.state == State.Charging))
        {
            // Time.deltaTime is the fixed step inside FixedUpdate. With target 3, current 1,
            // _acceleration 5 and a step of 0.02, the velocity change is capped at +0.1 per step,
            // and slowing down is capped at -_deceleration*step.
            float deltaSpeed = Mathf.Clamp(_targetRunSpeed - localVelocity.x, -_deceleration * Time.deltaTime, _acceleration * Time.deltaTime);
            rigidbody.AddForce(transform.right * deltaSpeed, ForceMode.VelocityChange); // moves on X
        }
        else if (!_onGround && globalVelocity.x > _maxAirSpeed)
        {
            // Airborne excess speed loses the full _deceleration each fixed step, not scaled by
            // time, until x velocity is at or under _maxAirSpeed.
            rigidbody.AddForce(-_deceleration, 0, 0, ForceMode.VelocityChange); // slow down in air if faster
        }

        // depth - don't change in air since we're gonna move in a arc anyway
        float railDepth = _currentRail == Rail.Background ? GameController.instance.farRailDepth : GameController.instance.nearRailDepth;
        Vector3 position = rigidbody.position;

        // z moves toward the rail at 1/_depthChangeDuration units per second, 4 with the default
        // 0.25. Jumping keeps z fixed.
        if (stateMachine.state != State.Jumping)
            position.z = Mathf.MoveTowards(position.z, railDepth, Time.deltaTime / _depthChangeDuration);

        // make a orientation vector from foward vector and depth angle delta
        float depthAngleDelta = position.z - rigidbody.position.z;
        // so instead of (0, 0, -1) we go with (depthDelta, 0, 1) so it's tilted in the Z axis
        Quaternion depthOrientation = Quaternion.LookRotation(new Vector3(-depthAngleDelta * 5, 0, 1).normalized, Vector3.up);

        rigidbody.position = position;
        // The tilt comes from this step's z change. At 4 units/s and a 0.02 step the change is
        // 0.08, giving a look vector of (-0.4, 0, 1). The rotation turns toward tilt times ground
        // rotation by at most _rotateSpeed degrees per second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, depthOrientation * _targetRotation, _rotateSpeed * Time.deltaTime);

        // While the jump timer runs, the velocity change (_jumpSpeed - vy) makes vertical speed
        // exactly _jumpSpeed each step, so jump height depends on _jumpingAirDuration rather than
        // on an impulse.
        if (stateMachine.state == State.Jumping && !_jumpTimer.hasFinished)
            rigidbody.AddForce(Vector3.up * (_jumpSpeed - globalVelocity.y), ForceMode.VelocityChange); // keep on the jump speed

        if (stateMachine.state == State.Slamming)
        {
            if (_slamTarget != null && !_onGround)
            {
                float deltaX = _slamTarget.transform.position.x - position.x;
                float targetVelocity = (Mathf.Lerp(position.x, _slamTarget.transform.position.x, 0.9f) - position.x) / Time.fixedDeltaTime;
                targetVelocity = deltaX / Time.fixedDeltaTime;
                // The wanted speed would close the whole x gap in one step and is clamped to
                // ±_slamForce. With a gap of 1 and a 0.02 step it is 50, clamped to 2, and the
                // velocity change sets vx to exactly 2.
                float correctiveShift = Mathf.Clamp(targetVelocity, -_slamForce, _slamForce) - rigidbody.velocity.x;
                rigidbody.AddForce(Vector3.right * correctiveShift, ForceMode.VelocityChange);
            }
            else
            {
                // Without a target, or once grounded, a slam eases toward _averageRunSpeed with
                // the same limits as ground running.
                float deltaSpeed = Mathf.Clamp(_averageRunSpeed - localVelocity.x, -_deceleration * Time.deltaTime, _acceleration * Time.deltaTime);
                rigidbody.AddForce(transform.right * deltaSpeed, ForceMode.VelocityChange); // moves on X
            }
        }

        if (!_onGround)
        {
            // Airborne only. Falling and Slamming add both extra terms (3 with defaults) and other
            // states add only _extraGravityStrength (2). It is applied as acceleration, so mass
            // doesn't matter.
            float gravityStrength = (stateMachine.state == State.Falling || stateMachine.state == State.Slamming) ? _extraFallingAcceleration + _extraGravityStrength : _extraGravityStrength;
            rigidbody.AddForce(Vector3.down * gravityStrength, ForceMode.Acceleration);
        }

        if (stateMachine.state == State.SmashCamp && _campTransform != null)
        {
            // Moves 10*deltaTime of the remaining distance toward the camp each step, an
            // exponential approach rather than a fixed speed.
            transform.position = Vector3.Lerp(transform.position, _campTransform.position, 10.0f * Time.deltaTime);
            
            // align

            transform.rotation = Quaternion.identity;
        }

        // The jump timer advances only here, on fixed time. The other timers advance in their
        // state coroutines with GameTime.deltaTime.
        _jumpTimer.Update(Time.fixedDeltaTime);
    }

    void OnDestroy()
    {
        if (PlayerControls.hasInstance)
            PlayerControls.instance.onEventQueued -= OnInputEventQueued;
    }

    #region Action handlers
    /// <summary>
    /// JumpingUpdate and FixedUpdate read the reset jump timer to enforce the jump speed.
    /// </summary>
    void Jump()
    {
        stateMachine.state = State.Jumping;
        _jumpTimer.Reset();
    }

    /// <summary>
    /// Puts the knockback target _hurtKnockbackDistance units in -x. HurtUpdate waits until the
    /// rhino is within 1 unit of it in x.
    /// </summary>
    void Hurt()
    {
        stateMachine.state = State.Hurt;
        _hurtTimer.Reset();
        _knockbackPosition = rigidbody.position + Vector3.left * _hurtKnockbackDistance;
        Vector3 raycastSource = rigidbody.position + Vector3.up * 0.1f;

        RaycastHit hit;
        // The ray points from just above the rhino toward the knockback point. If it meets Ground
        // first, the target takes that hit's height.
        if (Physics.Raycast(raycastSource, _knockbackPosition - raycastSource, out hit, Mathf.Infinity, _groundMask))
            _knockbackPosition.y = hit.point.y;

        DebugUtils.Log("Knock position at " + _knockbackPosition);
        _targetRunSpeed = 0;

        float extraHeight = 3.0f;
        // Sets upward speed to exactly 3 whatever the current vertical velocity is.
        rigidbody.AddForce(Vector3.up * (extraHeight - rigidbody.velocity.y), ForceMode.VelocityChange);
    }
    #endregion

    /// <summary>
    /// Damage entry point. It returns whether any health remains. While invulnerable no health is
    /// taken, but the death check, the inflictor messages and the return value still run.
    /// inhibitDeathState lets callers such as falls and spikes choose what follows a lethal hit.
    /// </summary>
    public bool ReduceHealth(GameObject inflictor = null, int points = 1, bool enableInvunerability = true, bool inhibitDeathState = false)
    {
        DebugUtils.Log("Reduce player health by " + points + " enabling temporary invunerability? " + enableInvunerability + " already invunerable? " + invunerable);
        if (!invunerable)
        {
            // While riding a hornbill the hit goes to the hornbill and healthPoints is left as it
            // is.
            if (currentHornbill != null)
                currentHornbill.PlayerTookDamage();
            else
                healthPoints = Mathf.Max(0, healthPoints - points);

            SendMessage("OnPlayerTookDamage", SendMessageOptions.DontRequireReceiver);

            if (enableInvunerability && healthPoints > 0) //also avoid invunerability if killed, the flag won't be reset after all
            {
                MakeInvunerable(_invunerableDuration);
                _invunerableFromHurt = true;
            }
        }

        DebugUtils.Log("Health points: " + healthPoints);

        // Example: with 1 point left and points = 1, health goes to 0, no invulnerability is
        // granted, and the state becomes Dead unless inhibited.
        if (healthPoints <= 0 && !inhibitDeathState)
        {
            _animationTree.SendRequest("ToDeath");
            stateMachine.state = State.Dead;

            _textureSwapper.Swap("unhappy");
        }
        
        if (inflictor != null)
        {
            // The inflictor hears KilledPlayer when health is 0 and HurtPlayer otherwise,
            // including when invulnerability blocked the hit.
            if (healthPoints <= 0) // if killing blow, also give notice to the inflictor via KilledPlayer message
                inflictor.SendMessage("KilledPlayer", SendMessageOptions.DontRequireReceiver);
            else
                inflictor.SendMessage("HurtPlayer", SendMessageOptions.DontRequireReceiver);
        }

        return healthPoints > 0;
    }
    
    /// <summary>
    /// Searches forward from the death point on the given rail's depth. Each candidate casts down
    /// from 100 units above against Ground and Spikes. A spot needs every side ray to hit Ground,
    /// and then the centre ray's Ground hit is returned.
    /// </summary>
    Vector3 FindRecoverPosition(Rail rail, Vector3 deathPosition)
    {
        Vector3 candidatePosition = deathPosition;
        candidatePosition.z = rail == Rail.Foreground ? GameController.instance.nearRailDepth : GameController.instance.farRailDepth;

        int maxTrials = 100;
        int recoverMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Spikes"));
        do
        {
            RaycastHit hit;
            bool foundGround = true;

            // Five offsets p = -1, -0.5, 0, 0.5, 1 times _recoverySpace: with the default 2 the
            // rays fall at x-2, x-1, x, x+1 and x+2. A miss, or spikes first, rejects the
            // candidate.
            for (float p = -1; p <= 1; p += 0.5f) // tests left, right and center
            {
                if (Physics.Raycast(candidatePosition+Vector3.up*100.0f + (Vector3.right*p)*_recoverySpace, Vector3.down, out hit, Mathf.Infinity, recoverMask))
                {
                    if (hit.collider.gameObject.layer != LayerMask.NameToLayer("Ground"))
                    {
                        foundGround = false;
                        break;
                    }
                }
                else
                {
                    foundGround = false;
                    break;
                }
            }

            if (foundGround)
            {
                if (Physics.Raycast(candidatePosition+Vector3.up*100.0f, Vector3.down, out hit, Mathf.Infinity, recoverMask))
                {
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
                        return hit.point;
                }
            }

            // not found, let's look elsewhere
            candidatePosition.x += 2;
            maxTrials--;

        } while (maxTrials > 0);

        // Fallback when nothing qualifies: death x + 200, at the death height and the rail depth,
        // with no ground check.
        return candidatePosition;
    }

    /// <summary>
    /// Runs the search on both rails and takes the result with the smaller x, the one nearer the
    /// death point. A tie goes to Background. The chosen rail becomes _currentRail so depth
    /// steering doesn't pull the rhino off its new ground.
    /// </summary>
    void RecoverPlayer()
    {
        stateMachine.state = State.Recovering;
        rigidbody.velocity = Vector3.zero;

        Vector3 foregroundRecover = FindRecoverPosition(Rail.Foreground, rigidbody.position);
        Vector3 backgroundRecover = FindRecoverPosition(Rail.Background, rigidbody.position);

        if (foregroundRecover.x < backgroundRecover.x)
        {
            _currentRail = Rail.Foreground;
            rigidbody.position = foregroundRecover;
        }
        else
        {
            _currentRail = Rail.Background;
            rigidbody.position = backgroundRecover;
        }

        // Gives input back, since the spike path disables PlayerControls before recovery.
        PlayerControls.instance.enabled = true;
    }

    /// <summary>
    /// The setter restarts the timer, so a new call replaces any running invulnerability, even a
    /// longer one, with this duration.
    /// </summary>
    public void MakeInvunerable(float duration)
    {
        _invunerableTimer.SetTimerLength(duration);
        invunerable = true;
    }

    public void TriggerBounce()
    {

    }

    /// <summary>
    /// Called when ramming an enemy or a truck. The truck overrides the alternating ramDirection
    /// with 1 and sends a different message. It also restarts the charge timer and grants the short
    /// enemy-hit invulnerability without blinking.
    /// </summary>
    public void TriggerRam(bool hitTruck = false)
    {
        _animationTree.SendRequest("ToRamming");
        _ramDirection = !_ramDirection;
        _animationTree.ControlVariables.SetValue("ramDirection", _ramDirection ? 0 : 0.5f);

        if (hitTruck)
        {
            _animationTree.ControlVariables.SetValue("ramDirection", 1); // this one is specific for the truck
            
            SendMessage("OnTruckRamTrigger", SendMessageOptions.DontRequireReceiver);
        }
        else
            SendMessage("OnHitRamTrigger", SendMessageOptions.DontRequireReceiver);
        
        _chargeTimer.Reset();
        _textureSwapper.Swap("grinSmirk", 1.0f);

        _invunerableFromHurt = false; // allows to damage him
        MakeInvunerable(_enemyHitInvunerableDuration);
    }

    /// <summary>
    /// Same message and non-blinking short invulnerability as a slam hit, but _slamTarget is left
    /// as it is.
    /// </summary>
    public void TriggerSlideHit()
    {
        SendMessage("OnHitSlideRamTrigger", SendMessageOptions.DontRequireReceiver);

        _invunerableFromHurt = false; // allows to damage him
        MakeInvunerable(_enemyHitInvunerableDuration);
    }

    public void TriggerSlammedHit()
    {
        SendMessage("OnHitSlideRamTrigger", SendMessageOptions.DontRequireReceiver);

        _invunerableFromHurt = false; // allows to damage him
        MakeInvunerable(_enemyHitInvunerableDuration);

        // Without a target, FixedUpdate's slam steering falls back to ordinary speed easing.
        _slamTarget = null; // make sure we won't slam again
    }

    /// <summary>
    /// Runs on every physics step of overlap, so while Running or Charging inside a RamTrigger the
    /// ramming request, charge timer reset and message repeat on each step. TriggerRam, from
    /// OnTriggerEnter, runs only on entry.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "RamTrigger" && (stateMachine.state == State.Running || stateMachine.state == State.Charging))
        {
            DebugUtils.Log("OnHitRamTrigger");
            _animationTree.SendRequest("ToRamming");
            _chargeTimer.Reset();

            SendMessage("OnHitRamTrigger", SendMessageOptions.DontRequireReceiver);
        }

        if (LayerMask.LayerToName(other.gameObject.layer) == "Obstacle")
            _animationTree.SendRequest("ToHeadHurt");
    }

    /// <summary>
    /// Starts the end-of-level cutscene. SmashCamp stops all input-driven movement, FixedUpdate
    /// pulls the rhino onto the target's transform, and OnCampSmashFinished later ends the level.
    /// </summary>
    public void PlayLevelEndSmashAnimation(GameObject target)
    {
        _animationTree.SendRequest("ToCampSmash");

        stateMachine.state = State.SmashCamp; // this blocks player movement
        _campTransform = target.transform;

        target.SendMessage("OnCampSmash", SendMessageOptions.DontRequireReceiver);

        GameUIController.instance.BringInCinemaBars();
        GameUIController.instance.DismissHUD();

        GameController.instance.OnPlayerSmashSequenceStart();
    }

    /// <summary>
    /// Like the camp smash, but with no message to the target, no HUD dismissal and no
    /// GameController call. OnFlowerSequenceFinished ends the level.
    /// </summary>
    public void PlayFlowerSequence(GameObject target)
    {
        _animationTree.SendRequest("ToFlowerSequence");

        stateMachine.state = State.FlowerSequence; // this blocks player movement
        _campTransform = target.transform;

        GameUIController.instance.BringInCinemaBars();
    }

	/// <summary>
	/// Ignored unless the GameController is in its Running state. The checks are independent ifs,
	/// so one collider can match several of them.
	/// </summary>
	void OnTriggerEnter(Collider other)
    {
        if (GameController.instance.stateMachine.state != GameController.State.Running)
            return;

        if (other.gameObject.tag == "SlidingArea")
            _inSlidingArea = true;
        if (other.gameObject.tag == "CampSmashTrigger")
            PlayLevelEndSmashAnimation(other.gameObject);
        if (other.gameObject.tag == "FlowerSequenceTrigger")
            PlayFlowerSequence(other.gameObject);

        // Spikes take a point with no invulnerability and no death state, and turn input off.
        // SpikeDeathUpdate then chooses between Dead and recovery.
        if (LayerMask.LayerToName(other.gameObject.layer) == "Spikes" && stateMachine.state != State.SpikeDeath)
        {
            PlayerControls.instance.enabled = false;
            ReduceHealth(null, 1, false, true);
            stateMachine.state = State.SpikeDeath; // recover doesn't need to be called since the player will jump out on its own
        }

        // The head-hurt animation plays whenever ReduceHealth reports health left, which includes
        // hits blocked by invulnerability.
        if ((LayerMask.LayerToName(other.gameObject.layer) == "Projectile" || LayerMask.LayerToName(other.gameObject.layer) == "Obstacle") && ReduceHealth(other.gameObject))
        {
            _animationTree.SendRequest("ToHeadHurt");
            _textureSwapper.Swap("unhappy", 1.0f);
        }

        // handle ram
        if (LayerMask.LayerToName(other.gameObject.layer) == "Trigger" && other.gameObject.tag == "RamTrigger" && (stateMachine.state == State.Running || stateMachine.state == State.Charging))
        {
            // Only on entering a Trigger-layer RamTrigger while Running or Charging.
            TriggerRam();
            return;
        }
    }

    /// <summary>
    /// Only the SlidingArea tag clears the flag, so overlapping sliding areas end at the first
    /// exit.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (_inSlidingArea && other.gameObject.tag == "SlidingArea")
            _inSlidingArea = false;
    }

    /// <summary>
    /// Activates both collider objects and then enables exactly one, the sliding collider when true
    /// and the default collider when false.
    /// </summary>
    void EnableSliderCollider(bool enabled)
    {
        _defaultCollider.gameObject.SetActiveRecursively(true);
        _slidingCollider.gameObject.SetActiveRecursively(true);

        _defaultCollider.enabled = !enabled;
        _slidingCollider.enabled = enabled;
    }

    /// <summary>
    /// Skipped while tutorial controls are locked or controls are missing or disabled. The next
    /// action is only peeked, and HandlePlayerInput pops it only when it is acted on.
    /// </summary>
    void CheckPlayerInput()
    {
        if (SessionController.instance.isTutorial && TutorialController.instance.controlsLocked)
            return;

        if (!PlayerControls.hasInstance || !PlayerControls.instance.enabled)
            return;

        PlayerControls.Action action = PlayerControls.instance.PeekAction();

        HandlePlayerInput(action);
    }

    /// <summary>
    /// Skips the tutorial lock and enabled checks but takes the same transitions. An accepted
    /// action still pops PlayerControls' queue.
    /// </summary>
    public void OnTutorialInput(PlayerControls.Action action)
    {
        HandlePlayerInput(action);
    }

    /// <summary>
    /// Allowed transitions: Charge takes Idle or Sliding to Running and Running to Charging. Duck
    /// slides from grounded Running or Charging. Jump starts from grounded Sliding, Running or
    /// Charging. Slow does nothing.
    /// </summary>
    void HandlePlayerInput(PlayerControls.Action action)
    {
        switch (action)
        {
            case PlayerControls.Action.Charge:
                if (stateMachine.state == State.Idle || stateMachine.state == State.Sliding)
                {
                    PlayerControls.instance.PopAction();
                    stateMachine.state = State.Running;
                }
                else if (stateMachine.state == State.Running)
                {
                    PlayerControls.instance.PopAction();
                    stateMachine.state = State.Charging;
                    _chargeTimer.Reset();
                }
                break;
            case PlayerControls.Action.Duck:
                if (_onGround && (stateMachine.state == State.Running || stateMachine.state == State.Charging))
                {
                    DebugUtils.Log("Sliding!");
                    PlayerControls.instance.PopAction();
                    stateMachine.state = State.Sliding;
                    _slideTimer.Reset();
                }
                break;
            case PlayerControls.Action.Jump:

                if (_onGround && (stateMachine.state == State.Sliding || stateMachine.state == State.Running || stateMachine.state == State.Charging))
                {
                    PlayerControls.instance.PopAction();
                    Jump();
                }
                break;
            case PlayerControls.Action.Slow:
                break;
        }
    }

    /// <summary>
    /// A running flower sequence is left alone, so its finished callback still sees FlowerSequence.
    /// </summary>
    public void OnLevelFinished()
    {
        if (stateMachine.state != State.FlowerSequence)
            stateMachine.state = State.LevelFinished;
    }

    public void OnLevelStarted()
    {
        stateMachine.state = State.Running;

        // Health refills on every level start. Invulnerability and rail are left as they are.
        healthPoints = maxHealthPoints;
    }

    /// <summary>
    /// Aligns the rotation's up axis with the last probed ground normal while facing +z.
    /// </summary>
    void FollowGroundRotation()
    {
        _targetRotation = Quaternion.LookRotation(Vector3.forward, _groundNormal);
    }

    #region State calbacks
    /// <summary>
    /// Leaving the old state is handled first, then entering the new one, so exit cleanup such as
    /// restoring the default collider runs before the entry setup.
    /// </summary>
    void OnStateEnter(State oldState, State newState)
    {
        DebugUtils.Log("Changing from state " + oldState + " to " + newState + " @ " + Time.realtimeSinceStartup);
        
        switch (oldState)
        {
            case State.Sliding:
                EnableSliderCollider(false);
                break;

            case State.Slamming:
                _slamTarget = null;
                _animationTree.ControlVariables.SetValue("thumpBlend", 0);
                break;

            case State.SmashCamp:
            case State.FlowerSequence:
                // Places the transform under the root bone the cutscene animation has moved,
                // keeping the current y. It then resets the animation tree and gives the camera
                // back to the transform.
                Vector3 position = _animationTree._rootBone.position - _startingRootOffset; // this position may have moved on Y
                position.y = transform.position.y; // lock it
                transform.position = position;
                rigidbody.position = position;

                _animationTree.SetState(_treeResetState);
                GameController.instance.gameCamera.followTarget = transform;

                break;
            default:
                break;
        }

        switch (newState)
        {
            case State.Jumping:
                _animationTree.ControlVariables.SetValue("verticalVelocity", 1.0f);
                _animationTree.ControlVariables.SetValue("thumpBlend", 0);
                _animationTree.SendRequest("ToJumping");
                _animationTree.ForceUpdateAnimation();
                
                _textureSwapper.Swap("normal");

                PredictLandingPosition();
                break;

            case State.Sliding:
                _animationTree.SendRequest("ToSlide");
                _animationTree.ForceUpdateAnimation();

                _textureSwapper.Swap("worry");

                EnableSliderCollider(true);

                break;

            case State.Falling:

                // Predicts on entry so the slam search and groundDistance use a fresh landing
                // point.
                PredictLandingPosition();
                
                // Switching to Slamming here re-enters OnStateEnter, and the remaining Falling
                // setup below still runs afterwards.
                if (FindSlamTarget())
                    stateMachine.state = State.Slamming;

                if (oldState == State.Jumping)
                {
                    _textureSwapper.Swap("unhappy");
                    // After a jump, groundDistance is 1 only when the predicted ground is more
                    // than 5 units below.
                    _animationTree.ControlVariables.SetValue("groundDistance", _distanceToGround > 5.0f ? 1 : 0);
                }
                else
                {
                    _textureSwapper.Swap("unhappy");
                    _animationTree.ControlVariables.SetValue("groundDistance", 0);
                }

                break;

            case State.Running:

                _textureSwapper.Swap("grin");
                break;

            case State.Charging:

                _textureSwapper.Swap("grin");
                break;
            
            case State.LevelFinished:
                _animationTree.SendRequest("ToVictory");
                break;

            case State.Slamming:
                break;

            case State.SmashCamp:
            case State.FlowerSequence:
                // The camera follows the root bone because the cutscene animation moves the bone,
                // not the transform.
                GameController.instance.gameCamera.followTarget = _animationTree._rootBone;

                if (newState == State.FlowerSequence)
                    _animationTree.SendRequest("ToFlowerSequence");
                else if (newState == State.SmashCamp)
                    _animationTree.SendRequest("ToCampSmash");

                _animationTree.ForceUpdateAnimation();
                break;

            // Idle, Hurt, Recovering, SpikeDeath and Dead land here and show the grin.
            default:
                _textureSwapper.Swap("grin");
                break;
        }
    }
    #endregion

    #region State machine
    /// <summary>
    /// Target speed 0 makes FixedUpdate brake at no more than _deceleration per second.
    /// </summary>
    IEnumerator IdleUpdate()
    {
        _animationTree.SendRequest("ToMovement");

        // stops
        _targetRunSpeed = 0;
        FollowGroundRotation();
        yield break;
    }

    IEnumerator RunningUpdate()
    {
        _animationTree.SendRequest("ToMovement");

        FollowGroundRotation();

        _targetRunSpeed = _averageRunSpeed;

        // With a negative normal x, speed is scaled by normal.y, otherwise divided by it. On a 30°
        // slope (normal.y ≈ 0.866) the default 3 becomes 2.6 or 3.46, and flat ground gives 3.
        // Results are clamped to [_minRunSpeed, _maxRunSpeed].
        if (_groundNormal.x < 0) // just limit the approach of going downhill
            _targetRunSpeed = Mathf.Clamp(_averageRunSpeed * _groundNormal.y, _minRunSpeed, _maxRunSpeed);
        else
            _targetRunSpeed = Mathf.Clamp(_averageRunSpeed / _groundNormal.y, _minRunSpeed, _maxRunSpeed);

        // _onGround is refreshed only every few fixed steps, so leaving an edge can take a few
        // frames to reach Falling.
        if (!_onGround)
            stateMachine.state = State.Falling;

        yield break;
    }

    IEnumerator JumpingUpdate()
    {
        _animationTree.SendRequest("ToJumping");

        _targetRunSpeed = _minRunSpeed; // set a minimum speed so it can advance enough to go up

        // Once the jump timer ends, descending gives Falling, but landing is checked second and
        // wins.
        if (_jumpTimer.hasFinished)
        {
            if (rigidbody.velocity.y < 0) // we reached the top
                stateMachine.state = State.Falling;

            if (_onGround)
                stateMachine.state = State.Running;
        }

        if (_physicsPredictionCounter == 0)
        {
            PredictLandingPosition();

            _physicsPredictionCounter = _physicsPredictionFrequency;
        }
        else
            _physicsPredictionCounter--;

        yield break;
    }

    /// <summary>
    /// Inside a sliding area none of the exit checks run, so the slide lasts until the rhino leaves
    /// it. Outside, it ends on timer, stall or leaving the ground.
    /// </summary>
    IEnumerator SlidingUpdate()
    {
        _animationTree.SendRequest("ToSlide");

        FollowGroundRotation();
        _slideTimer.Update(GameTime.deltaTime);

        if (_inSlidingArea)
            _targetRunSpeed = _minRunSpeed; // minimum speed in sliding area
        else
        {
            _targetRunSpeed = 0; // always reset target speed so the coroutines don't fight eachother
            _targetRunSpeed = _minRunSpeed; // this is original
            _targetRunSpeed = _averageRunSpeed; // this is what he wants for a slide pass
            // Stopping to 0.1 or below also ends the slide early.
            if (_slideTimer.hasFinished || rigidbody.velocity.x <= 0.1f) // remove the <= 0.1f to go back to the original position
                stateMachine.state = State.Running;

            // Checked after the timer test, so leaving the ground wins over returning to Running.
            if (!_onGround)
                stateMachine.state = State.Falling;
        }

        yield break;
    }

    IEnumerator FallingUpdate()
    {
        // More than 2 units above the ground keeps the airborne pose, otherwise the landing pose
        // plays.
        if (_distanceToGround > 2.0f)
            _animationTree.SendRequest("ToJumping");
        else
            _animationTree.SendRequest("ToLanding");

        // Landing gives Running with a light camera shake and a wind bump. While airborne, every
        // few calls it looks for a slam target and re-predicts the landing.
        if (_onGround)
        {
            stateMachine.state = State.Running;
            GameController.instance.gameCamera.Shake(0.1f, 1.0f);
            WindDeform.Bump(rigidbody.position);
        }
        else if (_physicsPredictionCounter == 0)
        {
            if (FindSlamTarget())
                stateMachine.state = State.Slamming;

            PredictLandingPosition();

            _physicsPredictionCounter = _physicsPredictionFrequency;
        }
        else
            _physicsPredictionCounter--;

        yield break;
    }

    /// <summary>
    /// The charge timer advances here and is restarted by ram hits, so repeated rams extend the
    /// charge.
    /// </summary>
    IEnumerator ChargingUpdate()
    {
        _animationTree.SendRequest("ToMovement");

        // Rhino tilts so the controller moves in the direction of the ground
        FollowGroundRotation();
        _targetRunSpeed = _maxRunSpeed;
        _chargeTimer.Update(GameTime.deltaTime);

        if (_chargeTimer.hasFinished)
            stateMachine.state = State.Running;

        if (!_onGround)
            stateMachine.state = State.Falling;

        yield break;
    }

    /// <summary>
    /// The landing pose is chosen as in Falling, and the landing prediction is refreshed on every
    /// call, unthrottled.
    /// </summary>
    IEnumerator SlammingUpdate()
    {
        if (_distanceToGround > 2.0f)
            _animationTree.SendRequest("ToJumping");
        else
            _animationTree.SendRequest("ToLanding");

        PredictLandingPosition();

        // set a -> b transition
        float thumpBlend = _animationTree.ControlVariables.GetVariable("thumpBlend").Value;
        // Blends toward 1 at 10 per second: from 0 it takes 0.1 s.
        thumpBlend = Mathf.MoveTowards(thumpBlend, 1.0f, Time.deltaTime * 10.0f);
        _animationTree.ControlVariables.SetValue("thumpBlend", thumpBlend);

        // On landing, the target is slammed only if it still allows it. The 0.25 s wait lets the
        // thump reset transition play before Running and the heavier shake.
        if (_onGround)
        {
            if (_slamTarget != null && _slamTarget.CanSlam())
                _slamTarget.SendMessage("OnSlammed");

            yield return new WaitForSeconds(0.25f); // time of Reset Thump transition state

            stateMachine.state = State.Running;
            GameController.instance.gameCamera.Shake(0.5f, 1.0f);
            WindDeform.Bump(rigidbody.position);
        }

        yield break;
    }

    /// <summary>
    /// The hurt timer is held at reset while more than 1 unit from the knockback x. It counts only
    /// once the rhino is close, so hurt lasts at least _hurtDuration after arrival.
    /// </summary>
    IEnumerator HurtUpdate()
    {
        float toKnockPosition = _knockbackPosition.x - rigidbody.position.x;
        _animationTree.SendRequest("ToHurt");
        if (Mathf.Abs(toKnockPosition) > 1.0f)
            _hurtTimer.Reset(); // keep the timer going-
        else
        {
            _hurtTimer.Update(GameTime.deltaTime);

            if (_hurtTimer.hasFinished)
                stateMachine.state = State.Running;
        }

        yield break;
    }

    /// <summary>
    /// Holds the rhino still for _recoverDuration, zeroing velocity each frame, then returns to
    /// Running.
    /// </summary>
    IEnumerator RecoveringUpdate()
    {
        _recoveryTimer.Reset();

        _targetRunSpeed = 0; // stop before we start recovering
        while (!_recoveryTimer.hasFinished)
        {
            rigidbody.velocity = Vector3.zero; // avoid any interference while we recover

            _recoveryTimer.Update(GameTime.deltaTime);
            _animationTree.SendRequest("ToRecovery");

            yield return null; // wait one frame
        }

        stateMachine.state = State.Running;

        yield break;
    }

    /// <summary>
    /// At zero health PlayerDead is called at once. After the 1 s spike animation the state becomes
    /// Dead, or the rhino respawns with blinking invulnerability.
    /// </summary>
    IEnumerator SpikeDeathUpdate()
    {
        if (healthPoints == 0)
            GameController.instance.PlayerDead(); // deal with this instantly since the player will be recovered anyway

        rigidbody.velocity = Vector3.zero; // avoid any interference while we recover
        _targetRunSpeed = 0;

        _animationTree.SendRequest("ToSpikeHurt");

        yield return new WaitForSeconds(1.0f);

        if (healthPoints == 0)
            stateMachine.state = State.Dead;
        else
        {
            RecoverPlayer();
            stateMachine.state = State.Recovering;
            MakeInvunerable(_invunerableDuration);
            _invunerableFromHurt = true;
        }

        yield break;
    }

    /// <summary>
    /// Only the horizontal velocity is stopped, so a dead rhino still falls.
    /// </summary>
    IEnumerator DeadUpdate()
    {
        if (_onGround)
            rigidbody.velocity = new Vector3(0.0f, rigidbody.velocity.y, 0.0f); // stop so he doesn't apply friction and keep moving

        _targetRunSpeed = 0;

        GameController.instance.PlayerDead();

        yield break;
    }

    IEnumerator LevelFinishedUpdate()
    {
        _animationTree.SendRequest("ToMovement");

        _textureSwapper.Swap("happySmirk");

        rigidbody.velocity = Vector3.zero; // kill movement
        _targetRunSpeed = 0;

        rigidbody.Sleep(); // stop updating IK

        FollowGroundRotation();

        yield break;
    }

    /// <summary>
    /// Forcing the normal to up makes the rhino upright for the cutscene whatever it stands on.
    /// </summary>
    IEnumerator SmashCampUpdate()
    {
        rigidbody.velocity = Vector3.zero; // kill movement
        _targetRunSpeed = 0;

        rigidbody.Sleep(); // stop updating IK

        _groundNormal = Vector3.up;
        FollowGroundRotation();

        _animationTree.SendRequest("ToCampSmash");

        yield break;
    }

    IEnumerator FlowerSequenceUpdate()
    {
        rigidbody.velocity = Vector3.zero; // kill movement
        _targetRunSpeed = 0;

        rigidbody.Sleep(); // stop updating IK

        _textureSwapper.Swap("happySmirk");

        _animationTree.SendRequest("ToFlowerSequence");

        yield break;
    }

    /// <summary>
    /// Advances a simulated body by one time step. While simulated time is below the jump timer's
    /// remaining time, vertical speed is held at _jumpSpeed. Falling starts when vertical speed
    /// turns negative. Hitting Ground gives Running and hitting Spikes gives Hurt, with position
    /// snapped to the hit.
    /// </summary>
    void PredictionStep(ref Vector3 position, ref Vector3 velocity, ref State state, float time, float timeDelta, Rail targetRail)
    {
        if (state == State.Jumping)
        {
            if (time < _jumpTimer.GetTimeRemaining())
                velocity.y = _jumpSpeed;

            if (velocity.y < 0) // we reached the top
                state = State.Falling;
        }

        int recoverMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Spikes"));
        RaycastHit hit;
        // Displacement for this step. Outside Jumping it also includes the z move toward the
        // target rail that FixedUpdate would make.
        Vector3 predictedPosition = velocity * timeDelta; // calculate predicted position and direction
        float railDepth = targetRail == Rail.Background ? GameController.instance.farRailDepth : GameController.instance.nearRailDepth;

        if (state != State.Jumping)
            predictedPosition += Vector3.forward * (Mathf.MoveTowards(position.z, railDepth, timeDelta / _depthChangeDuration) - position.z);

        // once we slow down, get back to original speed
        if (velocity.x > _maxAirSpeed)
            velocity.x -= _deceleration*timeDelta;

        // The ray runs along the displacement for exactly its length, so only surfaces crossed in
        // this step count.
        if (Physics.Raycast(position, predictedPosition, out hit, predictedPosition.magnitude, recoverMask))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Spikes"))
                state = State.Hurt;
            else
                state = State.Running;

            position = hit.point;
            return;
        }
        else
        {
            position = position + predictedPosition;
            // Uses Physics.gravity plus the extra gravity terms, matching what FixedUpdate applies
            // while airborne.
            velocity = velocity + Physics.gravity * timeDelta; // applies affects of gravity

            float gravityStrength = (stateMachine.state == State.Falling) ? _extraFallingAcceleration + _extraGravityStrength : _extraGravityStrength;
            velocity.y -= gravityStrength * timeDelta;
        }
    }

    /// <summary>
    /// Simulates in 0.1 s steps for up to time seconds, 30 steps for 3 s, and stops at the first
    /// landing or spike hit. It succeeds only on a ground landing whose z is closer to the
    /// requested rail's depth than to the other rail's.
    /// </summary>
    bool PredictJump(float time, Rail rail, out Vector3 landPosition)
    {
        Vector3 lastPosition = rigidbody.position; // for average position of the predictions, the raycast must hit *anywhere* to "guess" it correctly
        // Starts 0.5 up and half a probe span ahead of the body so the sweep also catches low
        // obstacles in front.
        Vector3 predictedPosition = rigidbody.position + transform.up*0.5f + transform.right*_probeSpan*0.5f; // use a raycast for each corner to be more realistic - also move a little up so we catch obstacles too
        Vector3 predictedVelocity = rigidbody.velocity;
        State predictedState = stateMachine.state;

        for (float t = 0; t < time; t += 0.1f)
        {
            lastPosition = predictedPosition;
            PredictionStep(ref predictedPosition, ref predictedVelocity, ref predictedState, t, 0.1f, rail);

            if (predictedState == State.Running)
                break;

            if (predictedState == State.Hurt)
                break;
        }

        landPosition = predictedPosition;

        // check if the landing happened close to correct depth
        float dstCloser = Mathf.Abs(GameController.instance.nearRailDepth - predictedPosition.z);
        float dstFarther = Mathf.Abs(GameController.instance.farRailDepth - predictedPosition.z);
        bool landedCorrectDepth = (rail == Rail.Foreground && dstCloser < dstFarther) || (rail == Rail.Background && dstCloser > dstFarther);

        return predictedState == State.Running && landedCorrectDepth;
    }

    /// <summary>
    /// Tries both rails. If both land, the higher landing wins, and a tie goes to Foreground. If
    /// only one lands it wins. If neither lands, nothing changes. The winner sets _currentRail,
    /// which FixedUpdate then steers z toward.
    /// </summary>
    void PredictLandingPosition()
    {
        Vector3 predictedBackgroundPosition;
        Vector3 predictedForegroundPosition;
        Vector3 finalPosition;
        Rail targetRail = _currentRail;

        if (PredictJump(3.0f, Rail.Foreground, out predictedForegroundPosition))
        {
            if (PredictJump(3.0f, Rail.Background, out predictedBackgroundPosition))
            {
                if (predictedBackgroundPosition.y > predictedForegroundPosition.y) // favor the highest position
                {
                    finalPosition = predictedBackgroundPosition;
                    targetRail = Rail.Background;
                }
                else
                {
                    finalPosition = predictedForegroundPosition;
                    targetRail = Rail.Foreground;
                }
            }
            else
            {
                //set the best candidate
                finalPosition = predictedForegroundPosition;
                targetRail = Rail.Foreground;
            }
        }
        else if (PredictJump(3.0f, Rail.Background, out predictedBackgroundPosition))
        {
            //set the best candidate
            finalPosition = predictedBackgroundPosition;
            targetRail = Rail.Background;
        }
        else // no route predicted properly, giving up...
            return;

        if (targetRail != _currentRail)
        {
            DebugUtils.Log("Switching to " + targetRail);
            _currentRail = targetRail;
        }

        _predictedLandingPosition = finalPosition;

        // While airborne the ground distance is measured to the predicted landing height instead
        // of the probe result.
        if (!_onGround)
            _distanceToGround = Mathf.Abs(_predictedLandingPosition.y - transform.position.y);

        // ground
        RaycastHit hit;
        Vector3 raycastSource = finalPosition + transform.up * 0.1f;
        // Takes the target rotation from the ground below the landing point so the rhino lands
        // aligned with the slope.
        if (Physics.Raycast(raycastSource, -transform.up, out hit, Mathf.Infinity, _groundMask))
            _targetRotation = Quaternion.LookRotation(Vector3.forward, hit.normal);
    }

    /// <summary>
    /// Casts down from 100 units above the predicted landing at x offsets -1.5, 0 and +1.5, in that
    /// order, against the Enemy layer. It stores the first enemy that allows a slam.
    /// </summary>
    bool FindSlamTarget()
    {
        RaycastHit hit;
        int mask = (1 << LayerMask.NameToLayer("Enemy"));

        for (int i = -1; i <= 1; i++)
        {
            if (Physics.Raycast(_predictedLandingPosition + (Vector3.up * 100.0f) + Vector3.right*1.5f*i, Vector3.down, out hit, Mathf.Infinity, mask))
            {
                Enemy enemy = hit.collider.GetComponent<Enemy>();
                if (enemy != null && enemy.CanSlam())
                {
                    _slamTarget = enemy;
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Only a camp smash still in progress ends the level and moves to LevelFinished.
    /// </summary>
    void OnCampSmashFinished(string parameters)
    {
        DebugUtils.Log("OnCampSmashFinished");
        if (stateMachine.state == State.SmashCamp)
        {
            GameController.instance.EndLevel();
            stateMachine.state = State.LevelFinished;
        }
    }

    /// <summary>
    /// The state is left at FlowerSequence, and OnLevelFinished keeps it there.
    /// </summary>
    void OnFlowerSequenceFinished(string parameters)
    {
        if (stateMachine.state == State.FlowerSequence) // it might not be what we want but the user did something that finished the level anyway
        {
            GameController.instance.EndLevel();
        }
    }

    /// <summary>
    /// Gives queued events the same lock and enabled checks as the per-frame poll.
    /// </summary>
    void OnInputEventQueued()
    {
        CheckPlayerInput();
    }

    /// <summary>
    /// While a hornbill is set, ReduceHealth sends damage to it instead of healthPoints.
    /// </summary>
    void OnHornBillLanded(Hornbill hornbill)
    {
        currentHornbill = hornbill;
    }

    void OnHornBillLeft()
    {
        currentHornbill = null;
    }

}
