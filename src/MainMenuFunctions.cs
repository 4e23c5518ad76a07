/*
 * Runs the main menu. Start records where each settings button was laid out, moves every button to
 * the origin, restores the saved sound setting and picks one opening panel and music track. Update
 * then eases each button toward the origin or toward its recorded spot, depending on
 * _settingsCollapsed. PlayMusic owns the single music handle in _musicLoop and stops the previous
 * loop before starting another, and OnDestroy stops whatever is still playing.
 */
using UnityEngine;

public class MainMenuFunctions : SingletonBehaviour<MainMenuFunctions>
{
	public static bool cameFromSplashScreen = false;
	
	// Main Menu

	[SerializeField] private UIButton[] _settingsButtons;
	[SerializeField] private UIButton _effectsButton;
	[SerializeField] private UIButton _musicButton;
	[SerializeField] private StoryScroller _startingStoryScoller;
	[SerializeField] private StoryScroller _mainStoryScroller;
	public static bool showWWFOnStart = false;

	/// <summary>
	/// Filled in Start before the buttons are moved, so it holds their laid-out positions; Update
	/// indexes it in step with _settingsButtons.
	/// </summary>
	private Vector3[] _settingsButtonsStartingPositions;
	private bool _settingsCollapsed;

	[SerializeField] private float _lerpSpeed = 10f;

	[SerializeField] private string _facebookURL = "http://www.facebook.com/ExampleGamePage";
	[SerializeField] private string _facebookAppURL = "fb://profile/YOUR_FACEBOOK_PROFILE_ID";
	[SerializeField] private string _twitterURL = "http://www.twitter.com/ExampleGamePage";
	[SerializeField] private string _wwfURL = "http://www.wwf.org";
	[SerializeField] private string _wwfRhinoURL = "http://www.wwf.org.za/act_now/rhino_conservation/";
	[SerializeField] private string _wwfDonationURL = "http://wwf.panda.org/how_you_can_help/support_wwf/donate/";

	/// <summary>
	/// Handle of the music event now playing; -1 means none is tracked.
	/// </summary>
	private int _musicLoop = -1;

	private void Start()
	{
		// Save Positions
		_settingsButtonsStartingPositions = new Vector3[_settingsButtons.Length];
		for (int i = 0; i < _settingsButtons.Length; i++)
		{
			_settingsButtonsStartingPositions[i] = _settingsButtons[i].transform.localPosition;
			// Only x and y are zeroed; z is kept.
			_settingsButtons[i].transform.localPosition = new Vector3(0, 0, _settingsButtons[i].transform.localPosition.z);
		}

		// Sound & Music
		SaveSettings.RhinoSave save = SaveSettings.rhinoSave;
		soundEnabled = save.soundOn;
		_settingsCollapsed = true;
		_effectsButton.gameObject.active = soundEnabled;
		// If both flags are set the comic path wins, and showWWFOnStart stays true for a later
		// Start; cameFromSplashScreen is cleared on every path so the comic opens once.
		if (cameFromSplashScreen)
		{
			// Play Comic Music
			PlayMusic("Music_Comic_Start");
			ShowCallToActionComic();
		}
		else if (showWWFOnStart)
		{
			UIPanelManager.instance.BringIn("WWF");
			showWWFOnStart = false;
			PlayMusic("Music_Hornbill_Start");
		}
		else
		{
			// Play Title Music
			PlayMusic("Music_Title_Start");
		}
		cameFromSplashScreen = false;
	}

	public override void OnDestroy()
	{
		if (_musicLoop != -1)
		{
			SoundController.FireEvent("Music_General_Stop", _musicLoop);
			_musicLoop = -1;
		}
		base.OnDestroy();
	}

	private void Update()
	{
		// Lerp Buttons
		for (int i = 0; i < _settingsButtons.Length; i++)
		{
			Vector3 currentPos = _settingsButtons[i].transform.localPosition;
			Vector3 targetPos = (_settingsCollapsed) ? new Vector3(0, 0, currentPos.z) : _settingsButtonsStartingPositions[i];
			// Each frame closes a share of the remaining gap, so motion slows near the target;
			// with _lerpSpeed 10 at 60 fps, about a sixth of the gap closes per frame.
			_settingsButtons[i].transform.localPosition = Vector3.Lerp(currentPos, targetPos, Time.deltaTime * _lerpSpeed);
		}
	}

	private bool soundEnabled
	{
		get
		{
			// Any level other than exactly 1 reads as off.
			return SoundManager.instance.SoundLevel == 1;
		}
		set
		{
			SoundManager.instance.SoundLevel = (value) ? 1f : 0f;
			// Music copies the sound level, so one toggle turns both on or off.
			SoundManager.instance.MusicLevel = SoundManager.instance.SoundLevel;
		}
	}

	public void PlayMusic(string eventName)
	{
		if (_musicLoop != -1)
		{
			SoundController.FireEvent("Music_General_Stop", _musicLoop);
			_musicLoop = -1;
		}

		// Stopping first keeps at most one loop tracked; if this returns -1 no handle is stored,
		// so the next PlayMusic or OnDestroy has nothing to stop.
		_musicLoop = SoundController.FireEvent(eventName);
		if (_musicLoop == -1)
		{
			DebugUtils.LogWarning("StartMusicEvent() music id is -1");
		}
	}
	
	public void ShowCallToActionComic()
	{
		_startingStoryScoller.ComicComingIntoView();
		UIPanelManager.instance.BringIn("Starting comic");
	}
	
	public void ShowComic(int comicIndex)
	{
		_mainStoryScroller.ChangeStory(comicIndex);
		_mainStoryScroller.ComicComingIntoView();
		UIPanelManager.instance.BringIn("Comic Book");

		PlayComicMusic();
	}
	
	public void ShowMainMenu()
	{
		UIPanelManager.instance.BringIn("Main");
		PlayMusic("Music_Title_Start");
	}

	private void SettingsPressed()
	{
		_settingsCollapsed = !_settingsCollapsed;
	}

	private void ToggleEffects()
	{
		soundEnabled = !soundEnabled;


		_effectsButton.gameObject.active = soundEnabled;
		SaveSettings.SaveMusicAndSoundSettings(soundEnabled);
	}

	private void InformationPressed()
	{
	}

	private void ShowDonationScreen()
	{
		// Once the minimum donation is made, the donation page opens directly; otherwise the
		// in-game donate screen is brought in.
		if (DonateController.instance.madeMinimumDonation)
		{
			Application.OpenURL(_wwfDonationURL);
		}
		else
		{
			DonateController.instance.BringIn();
		}
	}

	private void PlayTitleMusic()
	{
		//Play Title Music
		PlayMusic("Music_Title_Start");
	}

	private void PlayHornbillMusic()
	{
		// Play Hornbill Music
		PlayMusic("Music_Hornbill_Start");
	}

	private void PlayComicMusic()
	{
		// Play Comic Music
		PlayMusic("Music_Comic_Start");
	}

	private void FacebookPressed()
	{
		Application.OpenURL(_facebookURL);
	}
	
	private void TwitterPressed()
	{
		Application.OpenURL(_twitterURL);
	}

	private void WWFButtonPressed()
	{
		Application.OpenURL(_wwfURL);
	}
	
	private void WWFRhinoButtonPressed()
	{
		Application.OpenURL(_wwfRhinoURL);
	}
}
