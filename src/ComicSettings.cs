/*
 * Lists comic stories as named sets of panel names, and builds a panel's resource path by
 * prefixing a high- or low-resolution folder.
 */
using UnityEngine;

public class ComicSettings : ScriptableObjectSingleton<ComicSettings> {
	[System.Serializable]
	public class Story {
		public string storyName;
		public string[] comicPanelResourcePath;
	}
	
	public Story[] stories;
	
	public string GetHighResComicPanelResourceLocation(string name) {
		return "Comic/High Resolution/" + name;
	}
	
	public string GetLowResComicPanelResourceLocation(string name) {
		return "Comic/Low Resolution/" + name;
	}
}
