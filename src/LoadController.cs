using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent loader that shows a loading panel, loads a scene and, for informative and fail
/// screens, waits for a tap before hiding it.
/// </summary>
public class LoadController : SingletonBehaviour<LoadController> {
	[SerializeField]
	private Camera _loadingCamera;
	[SerializeField]
	private UIPanel _loadingPanel;
	[SerializeField]
	private UIPanel _quickLoadingPanel;
	[SerializeField]
	private UIPanel _splashScreenPanel;
	[SerializeField]
	private UIPanel _failLoadingPanel;
	[SerializeField]
	private UIPanel _loadingMessagePanel;
	[SerializeField]
	private SpriteText _loadingMessage;
	[SerializeField]
	private SpriteText _tipTitle;
	[SerializeField]
	private SpriteText _loadingTip;
	[SerializeField]
	private SpriteText _failTip;
	[SerializeField]
	private SpriteText _loadingText;
	[SerializeField]
	private SpriteText _failLoadingText;
	[SerializeField]
	private TextAsset _loadingTipsFile;
	[SerializeField]
	private GameObject[] _dismissButtons;
	
	private string[] _tips;
	private Framework.GameSettingInt currentTipIndex;
	private bool _waitingForDismiss;

	public enum ScreenType {
		Quick,
		Informative,
		Splash,
		Fail
	}
	
	// Properties
	public string lastLoadedLevel { get; private set; }

	public override void Awake () {
		base.Awake();
		
		if( this == instance ) {
			// So this class doesn't get destroyed on level load.
			DontDestroyOnLoad( gameObject );

			isLoading = false;
			_waitingForDismiss = false;

			// We start out with a splash screen :)
			lastLoadedLevel = Application.loadedLevelName;

			// One tip per line of the tips file.
			_tips = _loadingTipsFile.text.Split( "\n"[0] );
			// Tip index is kept as a game setting so the tips keep cycling across loading screens.
			currentTipIndex = new Framework.GameSettingInt( "CURRENT_LOADING_TIP", 0 );
		}
	}

	void Start() {
		_loadingPanel.Dismiss();
	}
	
	// It's best not to stop loading things midway by starting to load another
	// scene.
	public bool isLoading { get; private set; }

	public void LoadLevel( string levelName, ScreenType type = ScreenType.Quick ) {
		// Calls made while a load is running are ignored, not queued.
		if( !isLoading ) {
			StartCoroutine( LoadLevelRoutine( levelName, type ) );
		}
	}

	string GetLoadingTip() {
		// Returns the current tip and advances, wrapping to 0 after the last line.
		string toReturn = _tips[currentTipIndex];
		
		currentTipIndex.Set( currentTipIndex + 1 );
		if( currentTipIndex >= _tips.Length ) {
			currentTipIndex.Set( 0 );
		}

		return toReturn;
	}

	UIPanel GetPanel( ScreenType type ) {
		switch( type ) {
		case ScreenType.Informative:
			return _loadingPanel;
		case ScreenType.Quick:
			return _quickLoadingPanel;
		case ScreenType.Splash:
			return _splashScreenPanel;
		case ScreenType.Fail:
			return _failLoadingPanel;
		default:
			return null;
		}
	}

	bool ShouldShowLoadingMessage( ScreenType type ) {
		// Quick and splash screens have no tip text, so they use the animated loading message
		// instead.
		return type == ScreenType.Quick || type == ScreenType.Splash;
	}

	public void ShowSplashScreen() {
		_splashScreenPanel.transform.localPosition = Vector3.zero;
	}

	float GetMinDisplayTime( ScreenType type ) {
		switch( type ) {
		case ScreenType.Informative:
		case ScreenType.Fail:
			return 3;
		case ScreenType.Splash:
			return 1;
		default:
			return 0;
		}
	}

	IEnumerator LoadLevelRoutine( string levelName, ScreenType type ) {

		UIPanel panelToShow = GetPanel( type );

		isLoading = true;

		// Setup any texts
		if( type == ScreenType.Informative) {
			_loadingTip.Text = GetLoadingTip();
			_loadingText.Text = "LOADING...";
		}
		if( type == ScreenType.Fail) {
			_failTip.Text = GetLoadingTip();
			_failLoadingText.Text = "LOADING...";
		}

		// Dismiss buttons stay hidden until loading and the minimum display time are done.
		foreach( GameObject button in _dismissButtons ) {
			button.active = false;
		}

		_waitingForDismiss = false;
		
		// Bring the panel in
		panelToShow.BringIn();
		// The new scene only starts loading once the panel fully covers the screen.
		while( panelToShow.IsTransitioning ) {
			yield return null;
		}

		// Animate the loading message up too (they're all on the same panel)
		if( ShouldShowLoadingMessage( type ) ) {
			ShowLoadingMessage( true );
		}

		yield return null;
		// Real time is used so the measured load time isn't affected by the time scale.
		float loadStartTime = Time.realtimeSinceStartup; 
		Application.backgroundLoadingPriority = ThreadPriority.High;

		// If we're not doing a quick load, load the transition scene first to give us breathing
		// space to unload the old scene cleanly
		if( type != ScreenType.Quick ) {
			AsyncOperation transitionLoadOperation = Application.LoadLevelAsync("Transition");
			yield return transitionLoadOperation;
		}

		AsyncOperation loadOperation = Application.LoadLevelAsync( levelName );
		yield return loadOperation;

		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		DebugUtils.Log( "Time to load scene: " + (Time.realtimeSinceStartup-loadStartTime) );

		// Frees assets from the old scene; this counts toward load time, so the minimum display
		// wait shrinks.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		lastLoadedLevel = levelName;

		float timeTakenToLoad = Time.realtimeSinceStartup - loadStartTime;

		DebugUtils.Log( "Time to load + GC: " + timeTakenToLoad );

		// Give enough of a time on display for the player to know what's up
		float minDisplayTime = GetMinDisplayTime( type );
		// A 1.2s load on an informative screen gets 1.8s more, for 3s in all.
		if( timeTakenToLoad < minDisplayTime ) {
			yield return new WaitForSeconds( minDisplayTime - timeTakenToLoad );
		}

		yield return null;
	
		// Prepare the final screen for dismissal (if we have one)
		if( type == ScreenType.Informative || type == ScreenType.Fail ) {
			if( GameController.hasInstance ) {
				_loadingText.Text = "START THUMPING!";
				_failLoadingText.Text = "START THUMPING!";
			}
			else {
				// We're back at the menu, so don't say to start thumping
				_loadingText.Text = string.Empty;
				_failLoadingText.Text = string.Empty;
			}

			foreach( GameObject button in _dismissButtons ) {
				button.active = true;
				button.animation.Rewind();
				button.animation.Play();
			}
			
			// Set a switch we can wait for without a coroutine
			_waitingForDismiss = true;

			// Wait for player to press a button
			while( _waitingForDismiss ) {
				yield return null;
			}
		}
		
		// Animate the loading message down again
		if( ShouldShowLoadingMessage( type ) ) {
			ShowLoadingMessage( false );
		}

		// Dismiss the panel
		panelToShow.Dismiss();
		while( panelToShow.IsTransitioning ) {
			yield return null;
		}

		// Cleared before the splash is destroyed so a new load may start right after the panel is
		// gone.
		isLoading = false;

		// Clear the splash screen, as we shouldn't be going back to it
		if( _splashScreenPanel != null ) {
			Destroy( _splashScreenPanel.gameObject );
			_splashScreenPanel = null;
		}
	}
	
	/// <summary>
	/// Cycles "LOADING." to "LOADING..." every 0.2s of real time until stopped by name.
	/// </summary>
	IEnumerator AnimateLoadingMessage( SpriteText spriteText ) {
		int numPeriods = 1;
		float timeBetweenUpdates = 0.2f;
		
		float lastRealtime = Time.realtimeSinceStartup;
		while(true) {
			string message = "LOADING";
			for( int n = 0; n < numPeriods; ++n ) {
				message += ".";
			}
			numPeriods++;
			if( numPeriods > 3 ) {
				numPeriods = 1;
			}
			
			spriteText.Text = message;
			
			while( Time.realtimeSinceStartup < lastRealtime + timeBetweenUpdates ) {
				yield return null;
			}
			lastRealtime = Time.realtimeSinceStartup;
		}
	}
	
	public void ShowLoadingMessage( bool show ) {
		if( show ) {
			// Started by name so StopCoroutine with the same string can stop it.
			StartCoroutine( "AnimateLoadingMessage", _loadingMessage );
			_loadingMessagePanel.BringIn();
		}
		else {
			StopCoroutine( "AnimateLoadingMessage" );
			_loadingMessagePanel.Dismiss();
		}
	}

	void Dismiss() {
		_waitingForDismiss = false;
	}
}
