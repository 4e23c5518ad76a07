/*
 * Keeps one RhinoSave in slot 0 through SaveSystem, loads it lazily on first access to rhinoSave,
 * and rewrites the whole object on each change. Per-level progress is matched to LevelSettings by
 * scene name. Unlocked stories, unlocked characters and the next level are not stored but
 * recomputed from the completed flags. A missing or malformed slot is replaced by a fresh save
 * with one uncompleted entry per configured level.
 */
using Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SaveSettings {
	[Serializable]
	public class LevelSaveInfo {
		public string levelName = string.Empty;
		public bool completed = false;
		public int coinsCollected = 0;
		public int poachersKilled = 0;
		public int starRating = 1;
		
		public LevelSaveInfo(string name) {
			levelName = name;
		}
		public LevelSaveInfo() { }
	}
	
	[Serializable]
	public class RhinoSave {
		public LevelSaveInfo[] saveInfo;
		public bool playerDonated = false;
		public float totalDonated = 0.0f;
		public bool soundOn = true;
		
		/// <summary>
		/// A completed level unlocks both its story indices; a level with only one set adds -1 for
		/// the other, removed before returning. The set is rebuilt on each call.
		/// </summary>
		public HashSet<int> GetUnlockedStories() {
			HashSet<int> unlockedStories = new HashSet<int>();
			foreach(LevelSettings.World world in LevelSettings.instance.worlds) {
				foreach(LevelSettings.Level level in world.levels) {
					if(level.startOfLevelStoryIndex != -1 || level.endOfLevelStoryIndex != -1) {
						DebugUtils.Log(level.title + " has stories");
						if(saveInfo != null) {
							foreach(LevelSaveInfo info in saveInfo) {
								if(info != null && info.levelName == level.scene && info.completed) {
									unlockedStories.Add(level.startOfLevelStoryIndex);
									unlockedStories.Add(level.endOfLevelStoryIndex);
								}
							}
						}
					}
				}
			}
			if(unlockedStories.Contains(-1)) {
				unlockedStories.Remove(-1);
			}
			return unlockedStories;
		}
		
		public bool IsStoryUnlocked(int storyIndex) {
			return GetUnlockedStories().Contains(storyIndex);
		}
		
		/// <summary>
		/// Each level whose scene has a completed entry adds all its listed enemy skins; the set
		/// merges duplicates across levels.
		/// </summary>
		public HashSet<CharacterSkin> GetUnlockedCharacters() {
			HashSet<CharacterSkin> unlockedCharacters = new HashSet<CharacterSkin>();
			foreach(LevelSettings.World world in LevelSettings.instance.worlds) {
				foreach(LevelSettings.Level level in world.levels) {
					if(level.newEnemiesInThisLevel.Length > 0) {
						DebugUtils.Log(level.title + " has new characters");
						foreach(LevelSaveInfo info in saveInfo) {
							if(info.levelName == level.scene && info.completed) {
								DebugUtils.Log("Adding new characters");
								foreach(CharacterSkin unlockedCharacter in level.newEnemiesInThisLevel) {
									unlockedCharacters.Add(unlockedCharacter);
								}
							}
						}
					}
				}
			}
			return unlockedCharacters;
		}
			
		public LevelSaveInfo GetLevelInfo(int worldIndex, int levelIndex) {
			LevelSettings.Level level = LevelSettings.instance.worlds[worldIndex].levels[levelIndex];
			return GetLevelInfo(level);
		}
		
		/// <summary>
		/// Matches by scene name; with no match, copies saveInfo into an array one longer and
		/// appends a new uncompleted entry, so the returned object is the stored one. The append
		/// persists only when the save is next written.
		/// </summary>
		public LevelSaveInfo GetLevelInfo(LevelSettings.Level level) {
			foreach(LevelSaveInfo info in saveInfo) {
				if(info.levelName == level.scene) {
					return info;
				}
			}
			
			LevelSaveInfo[] newArray = new LevelSaveInfo[saveInfo.Length + 1];
			Array.Copy(saveInfo, newArray, saveInfo.Length);
			newArray[newArray.Length - 1] = new LevelSaveInfo(level.scene);
			saveInfo = newArray;
			return newArray[newArray.Length - 1];
		}
		
		/// <summary>
		/// Returns the first uncompleted level in world order, so an earlier gap wins over later
		/// completions; if all are completed, returns the final level. GetLevelInfo may append
		/// entries for levels absent from the save.
		/// </summary>
		public LevelSettings.Level GetLastUnlockedLevel() {
			LevelSettings.Level lastCompletedLevel = LevelSettings.instance.worlds[0].levels[0];
			for(int world = 0; world < LevelSettings.instance.worlds.Length; world++) {
				for(int level =	0; level < LevelSettings.instance.worlds[world].levels.Length; level++) {
					LevelSettings.Level currentLevel = LevelSettings.instance.worlds[world].levels[level];
					if(GetLevelInfo(currentLevel).completed) {
						lastCompletedLevel = currentLevel;
					}
					else {
						return currentLevel;
					}
				}
			}
			return lastCompletedLevel;
		}
		
		/// <summary>
		/// Used by LoadData to decide whether the slot must be reset.
		/// </summary>
		public bool ValidateIntegrity() {
			if(saveInfo == null)
				return false;
			foreach(LevelSaveInfo info in saveInfo) {
				if(info == null || info.levelName == null) {
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Counts levels first so the array is sized exactly, then fills it in world order.
		/// </summary>
		public static RhinoSave CreateEmptySave() {
			RhinoSave newSave = new RhinoSave();
			int levelCount = 0;
			foreach(LevelSettings.World world in LevelSettings.instance.worlds) {
				levelCount += world.levels.Length;
			}
			
			newSave.saveInfo = new LevelSaveInfo[levelCount];
			int levelIndex = 0;
			foreach(LevelSettings.World world in LevelSettings.instance.worlds) {
				foreach(LevelSettings.Level level in world.levels) {
					newSave.saveInfo[levelIndex] = new LevelSaveInfo(level.scene);
					levelIndex++;
				}
			}
			
			return newSave;
		}
		
		public void Save() {
			SaveData(this);
		}
		
		private RhinoSave() {
		}
	}
	
	const int _primarySaveSlot = 0;
		
	static RhinoSave _rhinoSave = null;
	public static RhinoSave rhinoSave {
		get { 
			// Loaded once; later reads return the same object the Save helpers modify.
			if(_rhinoSave == null) {
				_rhinoSave = LoadData();
			}
			return _rhinoSave;
		}
	}
	
	static RhinoSave LoadData() {
		DebugUtils.Log("SaveSettings getPrimarySave");
		// An unused slot is first filled with an empty save so the load below finds data.
		if(!SaveSystem.SaveSlotUsed(_primarySaveSlot)) {
			ClearSavedData();
		}
		
		RhinoSave result = SaveSystem.LoadGameData<RhinoSave>(_primarySaveSlot);
		// A malformed save is overwritten with an empty one and reloaded, discarding earlier
		// progress.
		if(!result.ValidateIntegrity()) {
			ClearSavedData();
			result = SaveSystem.LoadGameData<RhinoSave>(_primarySaveSlot);
		}
		return result;
	}
	
	static void SaveData(RhinoSave saveData) {
		SaveSystem.SaveGameData(_primarySaveSlot, saveData);
	}
	
	public static void ClearSavedData() {
		DebugUtils.Log("Clearing Save Data");
		RhinoSave newSave = RhinoSave.CreateEmptySave();
		SaveData(newSave);
	}
	
	public static void SaveMusicAndSoundSettings(bool soundOn) {
		rhinoSave.soundOn = soundOn;
		SaveData(rhinoSave);
	}
	
	/// <summary>
	/// GetLevelInfo may add an entry for this scene; the write then persists the whole save.
	/// </summary>
	public static void SaveLevelCompletion(LevelSettings.Level level, int coinsCollected, int poachersKilled, int starRating) {
		LevelSaveInfo levelInfo = rhinoSave.GetLevelInfo(level);
		levelInfo.completed = true;
		levelInfo.coinsCollected = coinsCollected;
		levelInfo.poachersKilled = poachersKilled;
		levelInfo.starRating = starRating;
		SaveData(rhinoSave);
	}
}
