/*
 * Plays the rhino's sound events through SoundController. Looping sounds for running, charging,
 * sliding and charge sparks are started on entering a state and stopped on leaving it, using the
 * ids that FireEvent returns. One-shot events answer jumps, landings, deaths, hits, power-ups,
 * camp smashes and coins. _runLoopId is shared by the run, charge and slide loops, and -1 in it
 * means no loop is playing.
 */
using UnityEngine;

public class RhinoSound : MonoBehaviour {
	private Rhino _player;
	private int _runLoopId;
	private int _sparksLoopId;
	private float _lastCoinCollectionTime;
	private int _coinCollectionIndex;
	
	// Use this for initialization
	void Awake () {
		_player = GetComponent(typeof(Rhino)) as Rhino;
		_runLoopId = -1;
		
		_lastCoinCollectionTime = 0;
		_coinCollectionIndex = 1;
	}
	
	void Start() {
		_player.stateMachine.onStateEnter += OnRhinoStateEnter;
	}
	
	void OnDestroy() {
		if( _runLoopId != -1 ) {
			SoundController.FireEvent( "Rhino_RunLoop_Stop", _runLoopId );
		}
		
		if( _sparksLoopId != -1 ) {
			SoundController.FireEvent( "Rhino_RunLoop_Stop", _sparksLoopId );
		}
	}
	
	void OnRhinoStateEnter(Rhino.State oldState, Rhino.State newState) {
		// The same id field holds whichever loop was started, so the stop event sent has to match
		// the state being left.
		switch(oldState) {
		case Rhino.State.Running:
			if(_runLoopId != -1) {
				SoundController.FireEvent( "Rhino_RunLoop_Stop", _runLoopId );
				_runLoopId = -1;
			}
			
			break;
		case Rhino.State.Charging:
			if(_runLoopId != -1) {
				SoundController.FireEvent( "Rhino_ChargeLoop_Stop", _runLoopId );
				_runLoopId = -1;
			}
			
			if(_sparksLoopId != -1) {
				SoundController.FireEvent( "Rhino_SparkLoop_Stop", _sparksLoopId );
				_sparksLoopId = -1;
			}
			
			break;
		case Rhino.State.Sliding: 
			if(_runLoopId != -1) {
				SoundController.FireEvent( "Rhino_SlideLoop_Stop", _runLoopId );
				_runLoopId = -1;
			}
			
			break;
		}
		
		switch(newState) {
		case Rhino.State.Jumping:
			// The integer Random.Range excludes its maximum, so the result is 0 or 1 and the jump
			// sound plays about half the time.
			if(Random.Range( 0, 2 ) == 0) {
				SoundController.FireEvent( "Rhino_Jump" );
			}
			
			break;
		case Rhino.State.Running:
			// The landing sound plays only when Running follows Falling.
			if(oldState == Rhino.State.Falling) {
				SoundController.FireEvent( "Rhino_Land" );
			}
			
			break;
		case Rhino.State.Charging:
			// Entering Running starts no loop here; Update starts and stops the run loop by speed.
			_runLoopId = SoundController.FireEvent( "Rhino_ChargeLoop_Start" );
			_sparksLoopId = SoundController.FireEvent( "Rhino_SparkLoop_Start" );
			break;
		case Rhino.State.SpikeDeath: 
			SoundController.FireEvent( "Rhino_SpikeDeath" );
			break;
		case Rhino.State.Dead: 
			SoundController.FireEvent( "Rhino_KO" );
			break;
		case Rhino.State.Sliding: 
			_runLoopId = SoundController.FireEvent( "Rhino_SlideLoop_Start" );
			break;
		}
	}
	
	void OnHitRamTrigger() {
		SoundController.FireEvent( "Rhino_Hit" );
	}
	
	void OnHitSlideRamTrigger() {
		SoundController.FireEvent( "Rhino_Hit" );
	}
	
	void OnHornBillLanded( Hornbill hornbill ) {
		SoundController.FireEvent( "Rhino_Powerup" );
	}
	
	void OnHornBillLeft() {
	}
	
	void OnPlayerTookDamage() {
		SoundController.FireEvent( "Rhino_GetHit" );
	}
	
	/// <summary>
	/// Boss levels play no smash sound. Other levels play the barrel or the crate event, depending
	/// on the level's setting.
	/// </summary>
	void OnCampSmashImpact( string parameters ) {
		if( SessionController.instance.currentLevel.isBoss ) {
			return;
		} else if( SessionController.instance.currentLevel.useBanditCampBarrels ) {
			SoundController.FireEvent( "BarrelPile_Hit" );
		} else {
			SoundController.FireEvent( "CratePile_Hit" );		
		}
	}
	
	void OnCoinCollected() {
		// A coin within one second of the previous one raises the index; a longer gap restarts it
		// at 1.
		if( Time.timeSinceLevelLoad - _lastCoinCollectionTime < 1f ) {
			_coinCollectionIndex++;
		} else {
			_coinCollectionIndex = 1;
		}
		
		int numPlayedSounds = _coinCollectionIndex;
		// Beyond 4 the sound number bounces 4, 3, 2, 1, 2, 3, 4: index 5 gives 3, index 7 gives 1,
		// index 8 gives 2 and index 10 gives 4.
		if( numPlayedSounds > 4 ) {
			int numIterations = (numPlayedSounds-4);
			int dir = -1;
			numPlayedSounds = 4;
			for( ; numIterations > 0; numIterations-- ) {
				if( numPlayedSounds == 1 ) {
					dir = 1;
				}
				numPlayedSounds += dir;
				
				if( numPlayedSounds == 4 ) {
					dir = -1;
				}
			}
		}
		
		// Fires one of Coin_Collect1 to Coin_Collect4.
		SoundController.FireEvent( "Coin_Collect" + numPlayedSounds.ToString() );
		
		_lastCoinCollectionTime = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
		// While Running, the run loop is kept on only above speed 7 and while the game is Running.
		// At exactly 7 it is neither stopped nor started.
		if( ( _player.stateMachine.state == Rhino.State.Running ) ) {
			if( ( _runLoopId != -1) && ( ( rigidbody.velocity.x < 7 ) || ( GameController.instance.stateMachine.state != GameController.State.Running ) ) ) {
				SoundController.FireEvent( "Rhino_RunLoop_Stop", _runLoopId );
				_runLoopId = -1;
			}
			
			if( ( _runLoopId == -1 ) && ( ( rigidbody.velocity.x > 7 ) && ( GameController.instance.stateMachine.state == GameController.State.Running ) ) ) {
				_runLoopId = SoundController.FireEvent( "Rhino_RunLoop_Start" );
			}
		}
	}
}
