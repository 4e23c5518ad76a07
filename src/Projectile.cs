using UnityEngine;
using Framework;

public class Projectile : MonoBehaviour
{
	// optional renderer: can be used to destroy self by "going off-screen"
	[SerializeField]
	private Renderer _renderer = null;
	
	// owning gameobject is whomever created it.
	// so the boss can create a projectile and "own" it
	// or, a platform can create one and "own" it
	public GameObject owner { get; set; }
	
	[SerializeField]
	private Vector3 _moveSpeed = new Vector3(-10.0f, 0.0f, 0.0f);
	
	[SerializeField]
	private bool _useWorldSpace = true;
	
	// optional, can be used to accelerate the object instead of move at a constrant speed
	[SerializeField]
	private Vector3 _acceleration = Vector3.zero;
	
	[SerializeField]
	private Vector3 _moveRotation = Vector3.zero;
	
	[SerializeField]
	private bool _bouncing = false;
	[SerializeField]
	private float _bounceFactor = 1.0f;
	[SerializeField]
	private float _bounceCollisionArea = 1.0f;
	
	// occurs when bullet breaks on ground impact
	[SerializeField]
	private GameObject _onHitEffect = null;
	
	[SerializeField]
	private string _onHitGroundSoundEvent = string.Empty;
	
	[SerializeField]
	private string _onHitPlayerSoundEvent = string.Empty;
	
	[SerializeField]
	private string _onDetonationSoundEvent = string.Empty;
	
	[SerializeField]
	private string _onBounceSoundEvent = string.Empty;
	
	[SerializeField]
	private string _loopStartEvent = string.Empty;
	[SerializeField]
	private string _loopStopEvent = string.Empty;
	
	[SerializeField]
	private float _timeToLive = 10.0f;
	private GameTimer _timeToLiveTimer;
	
	// "cached" velocity for both accelerating and applying resistance
	private Vector3 _velocity;
	
	private int _groundMask;
	
	private int _loopedAudioId;
	
	// Use this for initialization
	void Awake ()
	{
		_timeToLiveTimer = new GameTimer(_timeToLive);		
		_groundMask = 1 << LayerMask.NameToLayer("Ground");
		_loopedAudioId = -1;
	}	
	
	void Start ()
	{
        // Velocity starts as the move speed and then grows only through acceleration, each frame
        // scaled by deltaTime.
        _velocity = _moveSpeed;
        _timeToLiveTimer.StartTimer();
		
		if(_loopStartEvent != string.Empty)
		{
	        _loopedAudioId = SoundController.FireEvent(_loopStartEvent, -1);
		}
	}

    void OnDestroy()
    {
    		
		// Both a stop event and a live id are needed; the id is reset after stopping so OnHit and
		// OnDestroy never stop the same loop twice.
		if(_loopStopEvent != string.Empty && _loopedAudioId != -1)
		{
	        SoundController.FireEvent(_loopStopEvent, _loopedAudioId);
			_loopedAudioId = -1;
		}	
    }
	
	private void UpdateMovement()
	{
		// update our "velocity" to see how our object should move this frame
		// this is based on acceleration, and the move speed
		_velocity += _acceleration * Time.deltaTime;
		
		// rotate the bullet if needed
		transform.Rotate(_moveRotation * Time.deltaTime, Space.Self);
		
		// raycast ahead to check for walls/ground
		RaycastHit hit;
		// The cast length is the distance covered this frame, so only ground the projectile would
		// reach before the position update below is detected; a zero velocity casts nothing.
		if(Physics.SphereCast(transform.position, _bounceCollisionArea, _velocity, out hit, (_velocity * Time.deltaTime).magnitude, _groundMask))
		{
			// ground collision
			
			if(_bouncing)
			{
				// reflect velocity
				_velocity = _bounceFactor * Vector3.Reflect(_velocity, hit.normal);
				// Pushing the centre out by the sphere radius plus a small margin keeps next
				// frame's sphere cast from starting inside the same surface and bouncing again.
				transform.position = hit.point + (hit.normal * (_bounceCollisionArea + 0.01f));
				
				// bounce the rotation that we're using
				_moveRotation *= _bounceFactor;
				
				// Slow bounces stay silent, so a projectile settling on the ground does not fire
				// the bounce sound every frame.
				if(_velocity.magnitude > 1.0f)
				{
					SoundController.FireEvent(_onBounceSoundEvent, -1);
				}
			}			
			else
			{
				// non-bouncing should kill our bullet
				OnHit(false);
			}
		}
		
		// update the actual position of our projectile
		if(_useWorldSpace)
		{
			// define the moveSpeed as "world" space, or non-local
			transform.position += (_velocity * Time.deltaTime);
		}
		else
		{
			// define the move speed as local
			transform.position += transform.TransformDirection(_velocity * Time.deltaTime);
		}
	}

	void Update ()
	{
		_timeToLiveTimer.Update(Time.deltaTime);
		if(_timeToLiveTimer.hasFinished)
		{
			if(_onDetonationSoundEvent != string.Empty)
			{
				SoundController.FireEvent(_onDetonationSoundEvent, -1);
			}
			
			OnHit(false);
		}
		
		// update the position of our projectile
		UpdateMovement();
		
		// destroy if we're not intersecting the player's view
		if(_renderer != null && !_renderer.isVisible)
		{
			// The ground mask is built in Awake from the "Ground" layer; the visibility check
			// needs a renderer, so projectiles without one only end through hits or lifetime.
			Destroy(gameObject);
		}
	}
	
	// call when we hit a wall or player basically
	void OnHit(bool hitPlayer)
	{
		// stop the looping audio, if any
		if(_loopStopEvent != string.Empty && _loopedAudioId != -1)
		{
	        SoundController.FireEvent(_loopStopEvent, _loopedAudioId);
			_loopedAudioId = -1;
		}		
		
		if(hitPlayer && _onHitPlayerSoundEvent != string.Empty)
		{
			// occurs when the bullet hits the player
			SoundController.FireEvent(_onHitPlayerSoundEvent, -1);
		}
		
		if(!hitPlayer && _onHitGroundSoundEvent != string.Empty)
		{
			// occurs when the bullet hits the ground
			SoundController.FireEvent(_onHitGroundSoundEvent, -1);
		}
		
		if(_onHitEffect != null)
		{
			// instantiate our on-hit effect
			Instantiate(_onHitEffect, transform.position, Quaternion.identity);
		}
		
		// destroy this projectile
		Destroy(gameObject);
	}
	
	// called when this script receives a "HurtPlayer" message
    private void HurtPlayer()
    {
		// if an owner exists, 
		// then send the "HurtPlayer" message to it
		if(owner != null)
		{
			// DontRequireReceiver lets any owner, boss or platform, ignore the message without an
			// error.
			owner.SendMessage("HurtPlayer", SendMessageOptions.DontRequireReceiver);
		}
		
		OnHit(true);
    }
	
	private void KilledPlayer()
	{
		if(owner != null)
		{
			owner.SendMessage("KilledPlayer", SendMessageOptions.DontRequireReceiver);
		}
        OnHit(true);
	}
}
