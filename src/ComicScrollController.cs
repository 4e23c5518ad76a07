/*
 * Fills a scroll list with only the unlocked comic panels at start, then redraws a row of dots
 * every frame to mark the panel nearest x = 0. The unlock flags come from a ComicPanelLoader,
 * which is initialised here if its own Start has not run yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicScrollController: MonoBehaviour {

	[SerializeField]
		UIScrollList _comicUIScrollList;
	
	[SerializeField]
		SpriteText _progressIndicator;
	
	[SerializeField]
		GameObject _comicPagePrefab;
	
		[SerializeField]
		ComicPanelLoader _comicDB;
		
		private void Start () 
		{
		UpdateUnlockedComicPages();
	}
		
		private void UpdateUnlockedComicPages()
	{
		List<GameObject> newComicList = new List<GameObject>();
		
		// Unity does not fix the Start order between components, so this makes sure the flags are
		// filled before they are read.
		if(!_comicDB.isInitialized)
			_comicDB.UpdateUnlockedPages();

		for(int i = 0; i < _comicDB._comicPanels.Count; i ++)
		{
			if(_comicDB._panelUnlocked[i])
			{
				newComicList.Add(_comicDB._comicPanels[i]);
			}
		}
		DebugUtils.Log("Copying comic pages: " + _comicUIScrollList.sceneItems.Length);
		_comicUIScrollList.sceneItems = newComicList.ToArray();

		DebugUtils.Log("Comic pages: " + _comicUIScrollList.sceneItems.Length);
	}

		private void Update () 
		{
			UpdateProgressIndicator();
		}
	 
		private void UpdateAvailblePages ()
	{
		List<GameObject> UnlockedComicPages = new List<GameObject>();
		
		_comicUIScrollList.sceneItems = new GameObject[UnlockedComicPages.Count];

		for(int i= 0; i < _comicUIScrollList.sceneItems.Length; i++)
		{
		_comicUIScrollList.sceneItems[i] = UnlockedComicPages[i];
		}
	}

		private void UpdateProgressIndicator ()
	{
	// Only items within half the screen width of x = 0 count: on a 1024-wide screen an item at x =
	// 600 is never picked, and if none qualify closestIndex stays -1 and every character is a dot.
	float leastDistance = Screen.width / 2;
	int closestIndex = -1;

	for(int i = 0; i < _comicUIScrollList.sceneItems.Length; i ++)
	{
		if(Mathf.Abs(_comicUIScrollList.sceneItems[i].transform.position.x) < leastDistance)
		{
			leastDistance = Mathf.Abs(_comicUIScrollList.sceneItems[i].transform.position.x);
			closestIndex = i;
		}
	}
	
	_progressIndicator.Text = string.Empty;
	for(int i = 0 ; i < _comicUIScrollList.sceneItems.Length; i ++)
	{
		_progressIndicator.Text += (i == closestIndex) ? "o" : ".";	
	}
	}
} // end of class
