/*
 * Tracks level scoring: coins, crates and a maximum score in public fields, plus the poachers
 * found ahead of the player when CountPoachers runs. The poachers are kept both in a list sorted
 * by position and in a dictionary of alive flags. RegisterPoacherDeath clears a flag and recounts
 * kills, and GetNumStars and GetEndWording turn coins and kills into a rating of 1 to 3 stars.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScoreController : SingletonBehaviour<ScoreController> {
	
	public int coinsCollected = 0;
	public int cratesDestroyed = 0;
	public int maximumScore = 0;
	
	private Dictionary<Enemy, bool> _poachersAlive;
	private List<Enemy> _poachers;
	
	public int poachersKilled {
		get;
		private set;
	}
	
	public int numberOfPoachers {
		get {
			if(_poachers == null) {
				return 0;
			} else {
				return _poachers.Count;
			}
		}
	}
	
	#region Private methods
	
	/// <summary>
	/// The count is rebuilt from the flags each time, so a second death report for the same poacher
	/// is not counted twice.
	/// </summary>
	int CountPoachersKilled() {
		int count = 0;
		
		foreach(var alive in _poachersAlive.Values) {
			if(!alive) {
				count += 1;
			}
		}
		
		return count;
	}
	#endregion
	
	// Use this for initialization
	void Start () {
		_poachers = new List<Enemy>();
		_poachersAlive = new Dictionary<Enemy, bool>();
	}
	
	/// <summary>
	/// Needs Start to have run first, since it clears the collections in place.
	/// </summary>
	public void Reset() {
		coinsCollected = 0;
		cratesDestroyed = 0;
		maximumScore = 0;
		poachersKilled = 0;
		
		_poachers.Clear();
		_poachersAlive.Clear();
	}
	
	public int GetNumStars() {
		DebugUtils.Log( "Coins collected: " + coinsCollected + " Poachers killed: " + poachersKilled + " / " + numberOfPoachers );
		// Three stars need exactly 50 coins and every counted poacher killed. A level with no
		// counted poachers meets the kill condition with 0 kills.
		if(coinsCollected == 50 && poachersKilled == numberOfPoachers) {
			return 3;
		} else if(coinsCollected == 50 || poachersKilled == numberOfPoachers) {
			return 2;
		} else {
			return 1;
		}
	}
	
	public void RegisterPoacherDeath( Enemy enemy ) {
		if(_poachersAlive.ContainsKey( enemy )) {
			_poachersAlive[enemy] = false;
		} else {
			DebugUtils.LogWarning( "Poacher death event from non-tracked poacher" );
		}
		
		poachersKilled = CountPoachersKilled();
	}
	
	/// <summary>
	/// The index follows the left-to-right order from CountPoachers; an index out of range gives
	/// Poacher_Panga_Die.
	/// </summary>
	public string GetPoacherDeathSound( int index ) {
		if(index >= 0 && index < _poachers.Count) {
			return _poachers[index].deathSound;
		}
		
		return "Poacher_Panga_Die";
	}
	
	public bool IsPoacherAlive( int index ) {
		if(index >= 0 && index < _poachers.Count) {
			if(_poachersAlive.ContainsKey( _poachers[index] )) {
				return _poachersAlive[_poachers[index]];
			} else {
				DebugUtils.LogError( "Dictionary corrupted" );
				return false;
			}
		} else {
			DebugUtils.LogError( "Index out of range" );
			return false;
		}
	}
	
	public string GetEndWording() {
		switch(GetNumStars()) {
		case 1:
			return "COOL.....";
		case 2:
			return "AWESOME!";
		case 3:
			return "RADICAL!";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Rebuilds both collections. Only enemies whose x is greater than the player's at the time of
	/// the call are counted, so a later call leaves out those already passed.
	/// </summary>
	public void CountPoachers() {
		var enemies = FindObjectsOfType( typeof( Enemy ) );
		
		_poachersAlive = new Dictionary<Enemy, bool>();
		_poachers = new List<Enemy>();
		foreach(object enemy in enemies) {
			var poacher = enemy as Enemy;
			
			if(poacher.transform.position.x > GameController.instance.player.transform.position.x) {
				_poachersAlive[poacher] = true;
				_poachers.Add( poacher );
			} else {
				DebugUtils.Log( poacher.name + " is behind player - not counting" );
			}
		}
		
		DebugUtils.Log( "There are " + _poachers.Count + " poachers on this level" );
		// Sorting by x makes each index match the poacher's place along the level.
		_poachers.Sort( delegate(Enemy x, Enemy y) {
			return x.transform.position.x.CompareTo( y.transform.position.x );
		} );
	}
}
