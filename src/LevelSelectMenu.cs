/*
 * Each button handler records a world and level, reads its locked flag and title from
 * LevelSettings, and builds a list of info lines. A repeating timer cycles those lines into the
 * dialog's details text while the panel is shown. LoadSelectedLevel passes the choice to
 * SessionController and LoadController only if the level is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectMenu : MonoBehaviour 
{
	public LoadLevelDialogBox _loadLevelDialogBox; 

	int _selectedLevelIndex;
	int _selectedWorldIndex;
	bool _levelIsLocked;
	bool _isDisplayingLevelInfo;
	GameTime _timer;
	
	/// <summary>
	/// Text state for the current selection; _infoIndex is the line on display, -1 before the first
	/// cycle.
	/// </summary>
	class MenuLevelDetails
	{
		public string _title;
		public List<string> _infoList;	
		public int _infoIndex;
	
		public MenuLevelDetails (string title) 
		{
			_title = title;
			_infoIndex = -1;
			_infoList = new List<string>();
		}
	}
	
	MenuLevelDetails _levelDetails;


	// Use this for initialization
	void Start () 
	{
		Initialise ();
	}

	private void CountWorlds ()
	{
		string msg = string.Empty;
		for(int i = 0; i < LevelSettings.instance.worlds.Length; i++)
		{
			msg += "World: " + i + " has " + LevelSettings.instance.worlds[i].levels.Length + " levels \n";
		}
		DebugUtils.Log(msg);
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	void Initialise ()
	{
	// CycleLevelInfo first runs after 2 seconds and then every 5 seconds; the
	// _isDisplayingLevelInfo check inside decides whether anything changes.
	InvokeRepeating("CycleLevelInfo", 2f, 5f);
		_levelDetails = new MenuLevelDetails("No level selected");
		_levelDetails._infoList = new List<string>();
	}

	void CycleLevelInfo()
	{
		if(_isDisplayingLevelInfo)
		{
			CycleLevelIndex();
			// Guards the empty list, where CycleLevelIndex leaves the index at 0 and reading
			// element 0 would throw.
			if(_levelDetails._infoList.Count > 0 && _levelDetails._infoIndex < _levelDetails._infoList.Count)
			{
				_loadLevelDialogBox._LevelDetails.Text = _levelDetails._infoList[_levelDetails._infoIndex];
			}
		}
	}

	/// <summary>
	/// Wraps to 0 past the end, so with two lines the index goes 0, 1, 0, 1 on successive cycles.
	/// </summary>
	void CycleLevelIndex()
	{
		_levelDetails._infoIndex++;
		if(_levelDetails._infoIndex >= _levelDetails._infoList.Count)
			_levelDetails._infoIndex = 0;
	}

	/// <summary>
	/// World index 0 is the tutorial, and the world number in each handler name matches the index
	/// it passes.
	/// </summary>
	public void TutorialSelect(){ ShowLevelDetails(0, 0); }
	public void World1Level1Dialog(){ ShowLevelDetails(1, 0); }
	public void World1Level2Dialog(){ ShowLevelDetails(1, 1); }													
	public void World1Level3Dialog(){ ShowLevelDetails(1, 2); }
	public void World1Level4Dialog(){ ShowLevelDetails(1, 3); }
	
	public void World2Level1Dialog(){ ShowLevelDetails(2, 0); }
	public void World2Level2Dialog(){ ShowLevelDetails(2, 1); }
	public void World2Level3Dialog(){ ShowLevelDetails(2, 2); }
	public void World2Level4Dialog(){ ShowLevelDetails(2, 3); }

	public void World3Level1Dialog(){ ShowLevelDetails(3, 0); }
	public void World3Level2Dialog(){ ShowLevelDetails(3, 1); }
	public void World3Level3Dialog(){ ShowLevelDetails(3, 2); }
	public void World3Level4Dialog(){ ShowLevelDetails(3, 3); }
	
	private void ShowLevelDetails (int worldIndex, int levelIndex)
	{
		_selectedWorldIndex = worldIndex;
		_selectedLevelIndex = levelIndex;
		DebugUtils.Log("ShowLevelDetails(): World" + _selectedWorldIndex + ", Level: " + _selectedLevelIndex);

		_isDisplayingLevelInfo = true;

		// Throws if LevelSettings lacks the world or level a handler passes, such as world 3,
		// level 3.
		_levelIsLocked = LevelSettings.instance.worlds[_selectedWorldIndex].levels[_selectedLevelIndex].isLocked;

		_levelDetails._title = LevelSettings.instance.worlds[_selectedWorldIndex].levels[_selectedLevelIndex].title;
		_levelDetails._infoList = new List<string>();
		// The index starts at -1 and the first cycle advances it before display, so the first line
		// shows first.
		_levelDetails._infoIndex = -1;

		if(_levelIsLocked)
		{
			_levelDetails._infoList.Add("Locked ...");
		}
		else
		{
			// An unlocked level gets two lines, so the panel alternates between them on each
			// cycle.
			_levelDetails._infoList.Add("Coins collected: " + 15);
			_levelDetails._infoList.Add("Crates destroyed: " + 16);
		}
	}

	public void LoadSelectedLevel ()
	{
		// A locked selection does nothing here, and the panel stays open.
		if(!_levelIsLocked)
		{
			DebugUtils.Log("action: LoadSelectedLevel()");
			SessionController.instance.SetCurrentLevel(_selectedWorldIndex, _selectedLevelIndex);
			LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene, LoadController.ScreenType.Informative);
			CloseLevelInfoPanel ();
		}
	}
	
	public void CloseLevelInfoPanel ()
	{
		DebugUtils.Log("action: CloseLevelPanel()");
		_isDisplayingLevelInfo = false;
		_loadLevelDialogBox.DialogCancel();
	}
	
}
