/*
 * Serialized level table grouped into worlds; each level carries its scene, display texts, length,
 * tint, music, story indices, newly introduced enemy skins and camp options.
 */
using UnityEngine;

public class LevelSettings : ScriptableObjectSingleton<LevelSettings> {
	[System.Serializable]
	public class Level {
		public enum Type {
			Normal,
			Boss,
			FinalBoss,
			Tutorial
		}
		
		public bool isBoss {
			get { return type == Type.Boss || type == Type.FinalBoss; }
		}
		
		public string title;
		public string scene;
		public string description;
		public float levelLength = 600;
		public Color levelTintColor = new Color(0.5f, 0.5f, 0.5f, 1);
		public bool isLocked;
		public Type type;
		
		public string musicName = "Music_World01";
		/// <summary>
		/// -1 means no story; GetUnlockedStories drops -1 from its result, so either index may be
		/// left unset.
		/// </summary>
		public int startOfLevelStoryIndex = -1;
		public int endOfLevelStoryIndex = -1;
		
		public CharacterSkin[] newEnemiesInThisLevel;
		
		public bool useBanditCampBarrels;
		public string banditCampDecalMaterialPath = string.Empty;
	}
	
	[System.Serializable]
	public class World {
		public string title;
		public Level[] levels;
		public World() { }
	}
	
	public World[] worlds;
}
