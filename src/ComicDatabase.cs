/*
 * Builds a fixed list of eight comic pages from the images assigned in the inspector and marks
 * itself ready once the list is filled. Each page pairs a float, one image and a flag, which is
 * set for the first five pages and cleared for the last three.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is for storing the comic pages,
/// for use by the comic controller ...
/// </summary>
public class ComicDatabase : MonoBehaviour {
	
	#region properties

	public List<ComicPage> pages;
	public List<Texture2D> comicImages;
	public bool isInitialized = false;
	
	#endregion
	
	#region monobehaviour functions

	private void Start () {
		Initialize();
	}
	
	#endregion
	
	#region public methods

	/// <summary>
	/// comicImages needs at least eight entries, or the indexing throws before isInitialized is
	/// set.
	/// </summary>
	public void Initialize () {
		pages = new List<ComicPage>();
		pages.Add(new ComicPage(2f, comicImages[0], true));
		pages.Add(new ComicPage(3f, comicImages[1], true));
		
		pages.Add(new ComicPage(2f, comicImages[2], true));
		pages.Add(new ComicPage(1f, comicImages[3], true));
		
		pages.Add(new ComicPage(5f, comicImages[4], true));
		pages.Add(new ComicPage(7f, comicImages[5], false));
		pages.Add(new ComicPage(7f, comicImages[6], false));
		pages.Add(new ComicPage(7f, comicImages[7], false));

		isInitialized = true;
		DebugUtils.Log("Comic Databse initialized: " + isInitialized);
	}
	
	#endregion
}
