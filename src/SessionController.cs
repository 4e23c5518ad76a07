/*
 * Holds which world and level of LevelSettings the session is on, and derives the current,
 * previous and next level entries from those two indexes. Awake, on the singleton instance, looks
 * for the loaded scene among all levels and keeps world 1, level 0 when none matches.
 * SetCurrentLevel clamps both indexes into range, and NextLevel moves on, crossing into the next
 * world at the end of a world.
 */
using UnityEngine;

public class SessionController : SingletonBehaviour<SessionController> {
	public int levelIndex { get; private set; }
	public int worldIndex { get; private set; }
	
	public LevelSettings.World currentWorld {
		get {
			return LevelSettings.instance.worlds[worldIndex];
		}
	}
	
	public LevelSettings.Level previousLevel {
		get {
			// Before a world's first level, the previous level is the last level of the world
			// before it; world 0, level 0 has none and gives null.
			if(levelIndex > 0) {
				return LevelSettings.instance.worlds[worldIndex].levels[levelIndex-1];
			} else if(worldIndex > 0) {
				return LevelSettings.instance.worlds[worldIndex - 1].levels[LevelSettings.instance.worlds[worldIndex - 1].levels.Length - 1];
			}
			
			return null;
		}
	}
	
	public LevelSettings.Level currentLevel {
		get {
			return LevelSettings.instance.worlds[worldIndex].levels[levelIndex];
		}
	}
	
	public LevelSettings.Level nextLevel {
		get {
			if(levelIndex+1 < LevelSettings.instance.worlds[worldIndex].levels.Length) {
				// Next in world
				return LevelSettings.instance.worlds[worldIndex].levels[levelIndex+1];
			} else if(worldIndex+1 < LevelSettings.instance.worlds.Length) {
				// Next world
				return LevelSettings.instance.worlds[worldIndex+1].levels[0];
			} else {
				// At the last level of the last world, the next level is the current one.
				return currentLevel;
			}
		}
	}

	public bool isTutorial {
		get { return currentLevel.type == LevelSettings.Level.Type.Tutorial ; }
	}
	
	public override void Awake () {
		base.Awake();
		
		// Only the instance kept by the singleton base resolves the scene.
		if(this == SessionController.instance) {
			levelIndex = 0;
			worldIndex = 1;
			
			var levelSettings = LevelSettings.instance;
			if(levelSettings == null) {
				DebugUtils.LogError( "Error getting level settings" );
				return;
			}

			for(int w=0; w<levelSettings.worlds.Length; ++w) {
				for(int l=0; l<levelSettings.worlds[w].levels.Length; ++l) {
					if(Application.loadedLevelName == levelSettings.worlds[w].levels[l].scene) {
						worldIndex = w;
						levelIndex = l;
						return;
					}
				}
			}
		}
	}
	
	public void SetCurrentLevel(int world, int level) {
		// With clamping, calling NextLevel at the final level of the last world leaves worldIndex
		// on that world and sets levelIndex to 0.
		worldIndex = Mathf.Clamp(world, 0, LevelSettings.instance.worlds.Length-1);
		levelIndex = Mathf.Clamp(level, 0, currentWorld.levels.Length-1);
		
		// Logs the requested values, not the clamped ones.
		DebugUtils.Log( "New level is world index: " + world + " level index: " + level );
	}
	
	public void NextLevel() {
		if(levelIndex+1 >= currentWorld.levels.Length) {
			SetCurrentLevel( worldIndex + 1, 0 );
		} else {
			SetCurrentLevel( worldIndex, levelIndex + 1 );
		}
	}
}
