/*
 * Drives the rhino's visual effects from its state machine and from messages sent to its
 * GameObject. The ramming trail and charge sparks follow the Charging state, sliding particles
 * follow Sliding, dazed stars follow Dead, and running dust follows speed on the ground. Ram hits
 * show a flash with brief slow motion. Awake caches the Rhino and the unslowed physics step before
 * Start subscribes to state changes and switches off the trail, hit flash, stars, sparks and
 * sliding particles.
 */
using UnityEngine;
using System.Collections;

public class RhinoEffects : MonoBehaviour {
	
	[SerializeField] ExtendedTrailRenderer _rammingTrail;
	[SerializeField] ExtendedTrailRenderer _shieldTrail;
	[SerializeField] ParticleSystem[] _runningParticles;
	[SerializeField] float _runningParticlesMinSpeed = 4f;
	[SerializeField] ParticleSystem[] _slidingParticles;
	[SerializeField] GameObject _ramHitEffect;
	[SerializeField] float _ramHitEffectDuration = 0.1f;
	[SerializeField] float _ramHitEffectDelay = 0.5f;
	
	// Sheen
	[SerializeField] Renderer _rhinoMeshRenderer;
	
	// Dazed effects
	[SerializeField] GameObject _dazedStars;
	
	// Charge effect
	[SerializeField] GameObject _chargeSparkSprite;
	[SerializeField] ParticleSystem _chargeSparkParticles;

	Rhino _rhino;
	/// <summary>
	/// The physics step as it was before any slow motion, used as the base both when scaling
	/// Time.fixedDeltaTime and when restoring it.
	/// </summary>
	float _fixedDeltaTime;
	
	void Awake() {
		_rhino = GetComponent(typeof(Rhino)) as Rhino;
		_fixedDeltaTime = Time.fixedDeltaTime;
	}

	// Use this for initialization
	void Start () {
		_rhino.stateMachine.onStateEnter += RhinoOnStateEnter;
		
		_rammingTrail.emitting = false;
		_ramHitEffect.renderer.enabled = false;
		_dazedStars.gameObject.SetActiveRecursively( false );
		_chargeSparkSprite.gameObject.active = false;
		_chargeSparkParticles.enableEmission = false;
		
		SetSheenIntensity( 0 );
		
		foreach( ParticleSystem p in _slidingParticles ) {
			p.enableEmission = false;
		}
	}
	
	void RhinoOnStateEnter(Rhino.State oldState, Rhino.State newState) {
		// Starts from the trail's current state, so a move between two states other than Charging
		// leaves the trail as it is.
		bool emitRamTrail = _rammingTrail.emitting;
		
		// The effects of the state being left are undone first and the new state's effects applied
		// after. Going from Charging to Charging sets the flag false and then true, so nothing
		// changes.
		switch(oldState) {
		case Rhino.State.Charging:
			emitRamTrail = false;
			break;
		case Rhino.State.Dead:
			_dazedStars.animation.Stop();
			_dazedStars.gameObject.SetActiveRecursively( false );
			break;
		case Rhino.State.Sliding:
			foreach( ParticleSystem p in _slidingParticles ) {
				p.enableEmission = false;
			}

			break;
		}
		
		switch(newState) {
		case Rhino.State.Charging:
			emitRamTrail = true;
			break;
			case Rhino.State.Sliding:
			foreach( ParticleSystem p in _slidingParticles ) {
				p.enableEmission = true;
			}
			break;
		}
		
		// Sparks are touched only when the trail flag actually flips: the sprite scales in when
		// the trail starts, and scales out and then deactivates when it stops.
		if(emitRamTrail != _rammingTrail.emitting) {
			_rammingTrail.emitting = emitRamTrail;
			_chargeSparkParticles.enableEmission = emitRamTrail;
			
			if( emitRamTrail ) {
				AppearWithAnimation( _chargeSparkSprite, "Sparks scale in" );
			} else {
				StartCoroutine( DisappearWithAnimation( _chargeSparkSprite, "Sparks scale out" ) );
			}
		}
	}
	
	/// <summary>
	/// Waits secondsToWait and then shakes the game camera for 0.2 with the given magnitude.
	/// </summary>
	IEnumerator ShakeInSeconds( float secondsToWait, float shakeDuration, float magnitude ) {
		yield return new WaitForSeconds( secondsToWait );
		
		GameController.instance.gameCamera.Shake( 0.2f, magnitude );
	}
	
	void Update () {
		bool emitRunningParticles;
		
		// Dust needs the rhino on the ground, moving right faster than _runningParticlesMinSpeed
		// (4 by default), and in either Running or Charging.
		if( _rhino.onGround && ( rigidbody.velocity.x > _runningParticlesMinSpeed ) ) {
			emitRunningParticles = ( _rhino.stateMachine.state == Rhino.State.Running ) || ( _rhino.stateMachine.state == Rhino.State.Charging );
		} else {
			emitRunningParticles = false;
		}
		
		foreach( ParticleSystem p in _runningParticles ) {
			p.enableEmission = emitRunningParticles;
		}
	}
	
	/// <summary>
	/// The first wait runs in scaled game time, so the flash appears after delay seconds at normal
	/// speed.
	/// </summary>
	IEnumerator ShowEffectForDuration( GameObject effect, float duration, float delay=0 ) {
		yield return new WaitForSeconds( delay );
		
		effect.renderer.enabled = true;
		
		// Slows time to a quarter for the hit flash and scales the physics step to match,
		// restoring both afterwards. The step is scaled from the unslowed one, so overlapping
		// flashes don't slow it twice.
		Time.timeScale = 0.25f;
		// The wait uses real time because game time now runs at a quarter speed: a 0.1 duration
		// waits 0.1 / 0.25 = 0.4 real seconds.
		var realTime = Time.realtimeSinceStartup;
		Time.fixedDeltaTime = _fixedDeltaTime * Time.timeScale;
		
		while( Time.realtimeSinceStartup < realTime + (duration/Time.timeScale) ) {
			yield return null;
		}

		// Normal speed is set here whether or not another flash coroutine is still waiting.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = _fixedDeltaTime;
	
		effect.renderer.enabled = false;
		
		// Brief pause after the flash before the Rhino_Yeah sound event fires.
		yield return new WaitForSeconds( 0.1f );
		
		SoundController.FireEvent( "Rhino_Yeah" );
	}
	
	/// <summary>
	/// The object and its children are activated before the animation plays, since an inactive
	/// object does not animate.
	/// </summary>
	void AppearWithAnimation( GameObject obj, string animationName ) {
		obj.SetActiveRecursively( true );
		
		obj.animation.Play( animationName );
	}
	
	IEnumerator DisappearWithAnimation( GameObject obj, string animationName ) {
		obj.animation.Play(animationName);

		// Deactivation waits until the scale-out animation has finished, otherwise the sprite
		// would vanish abruptly. Another animation replacing it (a new scale-in) keeps it shown.
		while( obj.animation.IsPlaying( animationName ) ) {
			yield return null;
		}

		if( !obj.animation.isPlaying ) {
			obj.SetActiveRecursively( false );
		}
	}

	void OnHitRamTrigger() {
		StartCoroutine( ShowEffectForDuration( _ramHitEffect, _ramHitEffectDuration, _ramHitEffectDelay ) );
	}
	
	void OnHitSlideRamTrigger() {
		StartCoroutine( ShowEffectForDuration( _ramHitEffect, _ramHitEffectDuration, _ramHitEffectDelay ) );
	}
	
	/// <summary>
	/// Unlike the two ram trigger messages, which wait _ramHitEffectDelay (0.5 by default), the
	/// truck ram passes no delay, so its flash starts straight away.
	/// </summary>
	void OnTruckRamTrigger() {
		StartCoroutine( ShowEffectForDuration( _ramHitEffect, _ramHitEffectDuration ) );
	}
	
	/// <summary>
	/// A hornbill landing gives the mesh a sheen of 0.3; OnHornBillLeft sets it back to 0.
	/// </summary>
	void OnHornBillLanded( Hornbill hornbill ) {
		SetSheenIntensity( 0.3f );
	}
	
	void OnHornBillLeft() {
		SetSheenIntensity( 0f );
	}
	
	void OnDazed() {
		// Stars appear only if the rhino is already Dead. Leaving Dead hides them again in
		// RhinoOnStateEnter.
		if( _rhino.stateMachine.state == Rhino.State.Dead ) {
			_dazedStars.gameObject.SetActiveRecursively( true );
			_dazedStars.animation.Play();
		}
	}
	
	/// <summary>
	/// The materials array is read, edited and assigned back to the renderer. Without a mesh
	/// renderer this does nothing.
	/// </summary>
	void SetSheenIntensity( float sheen ) {
		if( _rhinoMeshRenderer != null ) {
			Material[] materials = _rhinoMeshRenderer.materials;
			
			foreach( Material m in materials ) {
				m.SetFloat( "_SheenIntensity", sheen );
			}
			
			_rhinoMeshRenderer.materials = materials;
		}
	}
}
