/*
 * Builds one unlock flag per panel, with the first five unlocked and the rest locked, then flags
 * itself initialised.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicPanelLoader : MonoBehaviour {

	public List<GameObject> _comicPanels;
	public List<bool> _panelUnlocked;
	public bool isInitialized = false;

	// Use this for initialization
	void Start () {

		UpdateUnlockedPages();

	}
	public void UpdateUnlockedPages () {

		_panelUnlocked = new List<bool>();
		// _panelUnlocked ends with the same count as _comicPanels, and ComicScrollController
		// indexes the two lists in step.
		for(int i = 0; i < _comicPanels.Count; i ++)
		{
			if(i < 5)
			{
				_panelUnlocked.Add(true);
			}
			else
			{
				_panelUnlocked.Add(false);
			}
		}

		isInitialized = true;
	}
}
