/*
 * Serialized display data for characters: one entry per skin with its idle clip, texts, rotation
 * and marker offset, plus shared texts shown for locked characters.
 */
using UnityEngine;

public class CharacterSettings : ScriptableObjectSingleton<CharacterSettings> {
	[System.Serializable]
	public class CharacterDescription {
		public CharacterSkin characterSkin;
		public string idleLoopClip;
		public string title;
		public string info;
		public float yRotation;
		public Vector3 questionMarkLocalPosition = Vector3.zero;
	}
	
	[SerializeField]
	public CharacterDescription[] characterDescriptions;
	public string lockedTitle = string.Empty;
	public string lockedInfo = string.Empty;
}
