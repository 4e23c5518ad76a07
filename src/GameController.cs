using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Rhino/Game/GameController")]
public class GameController : SingletonBehaviour<GameController>
{
    // Public - internal
    public enum State
    {
        Loading,
        Start,
        Running,
        Finish,
        DisplayComic,
        LoadingNextLevel,
        GameOver
    };
    /// <summary>
    /// Every state except Running and DisplayComic has an update coroutine. Those two are driven by
    /// outside calls such as EndLevel, PlayerDead and HideComic.
    /// </summary>
    public FSM<State> stateMachine;
    public static bool cameFromSplashScreen = false;

    // Private - internal
    private State _oldStateMemory;
    /// <summary>
    /// Static so the value survives the scene reload started by QuickReset. LoadingUpdate reads it
    /// and then clears it.
    /// </summary>
    private static bool quickReset = false;

    [SerializeField]
    private Rhino _player;
    public Rhino player
    {
        get { return _player; }
    }

    [SerializeField]
    private GameCamera _camera;
    public GameCamera gameCamera
    {
        get { return _camera; }
    }

    /// <summary>
    /// The camera which renders the environment asset for preloading.
    /// </summary>
    [SerializeField]
    private Camera _assetPreloadCamera;

    public bool isPaused { get; private set; }

    // Measured in percent (0,1), 0 is at the first rail, 1 is passing the last rail
    public float levelProgression
    {
        get
        {
            if (LevelTransition.instance.levelObject != null)
            {
                // Example: a player 50 units past the level origin in a level 200 units long gives
                // 0.25.
                return Mathf.Clamp01((player.rigidbody.position.x -
                    LevelTransition.instance.levelObject.transform.position.x) /
                    SessionController.instance.currentLevel.levelLength);
            }

            return 0;
        }
    }

    private int _musicID = -1;

    public float nearRailDepth = -1.0f;
    public float farRailDepth = 1.0f;

    public override void Awake()
    {
        base.Awake();
        // Set up only on the surviving singleton instance, so a duplicate GameController does not
        // build a second state machine.
        if (this == GameController.instance)
        {
            isPaused = false;
            _musicID = -1;

            stateMachine = new FSM<State>(State.Loading);
            stateMachine.onStateEnter += OnStateEnter;
            stateMachine.onStateExit += OnStateExit;
            stateMachine.onStateUpdate[State.Loading] = LoadingUpdate;
            stateMachine.onStateUpdate[State.Start] = StartUpdate;
            stateMachine.onStateUpdate[State.Finish] = FinishUpdate;
            stateMachine.onStateUpdate[State.LoadingNextLevel] = LoadingNextLevelUpdate;
            stateMachine.onStateUpdate[State.GameOver] = GameOverUpdate;

            if (_player == null)
            {
                _player = FindObjectOfType(typeof(Rhino)) as Rhino;
            }
        }
    }

    /// <summary>
    /// Being destroyed while paused would otherwise leave Time.timeScale at 0 for the next scene.
    /// </summary>
    public override void OnDestroy()
    {
        if (isPaused)
        {
            Time.timeScale = 1.0f;
            SoundManager.instance.CancelPausedEffects();
        }

        StopMusicEvent("Music_General_Stop");
    }

    IEnumerator Start()
    {
        StartCoroutine(stateMachine.UpdateRoutine());

        // Default set the player controls to be off.
        PlayerControls.instance.enabled = false;

        yield break;
    }

    /// <summary>
    /// The state changes before the player is told the level is finished, so FinishUpdate is
    /// already queued when OnLevelFinished runs.
    /// </summary>
    public void EndLevel()
    {
        stateMachine.state = State.Finish;
        player.OnLevelFinished();
    }

    public void OnPlayerSmashSequenceStart()
    {
        // Only switch music if we are not on the tutorial stage or an animation is playing after this one
        if (!SessionController.instance.isTutorial &&
            SessionController.instance.currentLevel.endOfLevelStoryIndex == -1)
        {
            if (ScoreController.instance.GetNumStars() == 3 || SessionController.instance.currentLevel.type == LevelSettings.Level.Type.FinalBoss)
            {
                // Excellent tune for collecting 3 stars or killing the final boss
                StartMusicEvent("Music_Level_Win_Radical");
            }
            else
            {
                StartMusicEvent("Music_Level_Win");
            }
        }
    }

    /// <summary>
    /// Order matters. The score is saved against the current level before the level advances, and
    /// it is reset before CountPoachers counts the new level.
    /// </summary>
    public void OnTransitionedToCachedLevel()
    {
        // Save Score
        SaveSettings.SaveLevelCompletion(
            SessionController.instance.currentLevel,
            ScoreController.instance.coinsCollected,
            ScoreController.instance.poachersKilled,
            ScoreController.instance.GetNumStars());

        ScoreController.instance.Reset();

        SessionController.instance.NextLevel();

        ScoreController.instance.CountPoachers();

        stateMachine.state = State.Start;
    }

    public void HideComic()
    {
        // _oldStateMemory is written only when DisplayComic is entered, so this depends on the
        // comic having been shown from Finish or Loading.
        if (_oldStateMemory == State.Finish)
        {
            // Check level for donation paywall on the first level after 3rd world, but not if player donated already
            if (SessionController.instance.worldIndex >= 3 && !DonateController.instance.madeMinimumDonation)
            {
                // Either outcome reloads a scene instead of changing state, so the state machine
                // is left sitting in DisplayComic.
                DonateController.instance.ShowPaywall(delegate(bool donated) {
                    // This block has code to run after the dialog is done
                    if (donated)
                    {
                        // Player donated money! Load the next level
                        LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene, LoadController.ScreenType.Informative);
                    }
                    else
                    {
                        // Player doesn't want to donate :( Back to the Main Menu
                        LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Informative);
                    }
                });
            }
            else
            {
                stateMachine.state = State.LoadingNextLevel;
            }
        }
        else if (_oldStateMemory == State.Loading)
        {
            LevelTransition.instance.TransitionToLevel();
            ScoreController.instance.CountPoachers();
            quickReset = false;
            stateMachine.state = State.Running;
        }
        else
        {
            DebugUtils.LogWarning("Incorrect old state in GameController.HideComic");
        }
    }

    /// <summary>
    /// The flag makes the reloaded scene's LoadingUpdate skip the start screen.
    /// </summary>
    public void QuickReset()
    {
        quickReset = true;
        LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene, LoadController.ScreenType.Quick);
    }

    public void PlayerDead()
    {
        if (stateMachine.state == State.Running)
        {
            stateMachine.state = State.GameOver;
        }
    }

    void Update()
    {
        // Manually update lighting to be based off of the level we're in and the previous one
        LevelSettings.Level prevLevel = SessionController.instance.previousLevel;

        if (prevLevel != null)
        {
            LightSettings.instance.globalTintColor =
                Color.Lerp(prevLevel.levelTintColor, SessionController.instance.currentLevel.levelTintColor, levelProgression);
        }
        else
        {
            LightSettings.instance.globalTintColor = SessionController.instance.currentLevel.levelTintColor;
        }
    }

    /// <summary>
    /// Repeating the same value does nothing, so the music fade and pause-effects events are never
    /// sent twice.
    /// </summary>
    public void SetPaused(bool paused)
    {
        // Only do things when the paused state has changed
        if (this.isPaused != paused)
        {
            isPaused = paused;

            if (isPaused)
            {
                Time.timeScale = 0.0f;
                DebugUtils.Log("Fading music for " + _musicID);
                SoundController.FireEvent("Music_Game_FadeIntoMenu", _musicID);
                SoundManager.instance.PauseAllEffects();
            }
            else
            {
                Time.timeScale = 1.0f;
                SoundController.FireEvent("Music_Game_FadeOutOfMenu", _musicID);
                SoundManager.instance.ResumeAllEffects();
            }
        }
    }

    /// <summary>
    /// Starting a new cue always stops the one that is tracked, so only one music id is tracked at
    /// a time. An id of -1 means no music is tracked.
    /// </summary>
    private void StartMusicEvent(string eventName)
    {
        // Stop previous ID
        if (_musicID != -1)
        {
            DebugUtils.Log("StartMusicEvent() Stopping previous music");
            SoundController.FireEvent("Music_General_Stop", _musicID);
            _musicID = -1;
        }

        // Store all ids in order to fade them out later
        _musicID = SoundController.FireEvent(eventName, -1);

        if (_musicID == -1)
        {
            DebugUtils.LogWarning("StartMusicEvent() music id is -1");
        }
    }

    /// <summary>
    /// eventName is the stop event to fire on the tracked id. Calling it with no tracked music only
    /// logs a warning.
    /// </summary>
    private void StopMusicEvent(string eventName)
    {
        if (_musicID != -1)
        {
            DebugUtils.Log("StopMusicEvent() Stopping current music");
            SoundController.FireEvent(eventName, _musicID);
            _musicID = -1;
        }
        else
        {
            DebugUtils.LogWarning("StopMusicEvent() music id is -1");
        }
    }

    void OnStateEnter(State oldState, State newState)
    {
        switch (newState)
        {
            case State.Running:
                PlayerControls.instance.enabled = true;
                StartMusicEvent(SessionController.instance.currentLevel.musicName + "_Start");
                DebugUtils.Log("Music id is " + _musicID);
                break;

            case State.Start:
                StartMusicEvent("Music_Title_Start");
                break;

            case State.Finish:
                break;

            case State.GameOver:
                StartMusicEvent("Music_Level_Lose");
                break;

            case State.DisplayComic:
                // HideComic later reads this to decide where to go after the comic.
                _oldStateMemory = oldState;
                if (oldState == State.Loading &&
                    SessionController.instance.levelIndex == 0 &&
                    SessionController.instance.worldIndex == 0)
                {
                    // Tutorial music will start
                    StartMusicEvent("Music_Title_Start");
                }
                break;
        }
    }

    void OnStateExit(State oldState, State newState)
    {
        switch (oldState)
        {
            case State.Running:
                PlayerControls.instance.enabled = false;
                // The music for Finish is entirely different
                if (newState != State.Finish)
                {
                    StopMusicEvent(SessionController.instance.currentLevel.musicName + "_Stop");
                }
                break;

            case State.Start:
                StopMusicEvent("Music_Title_Stop");
                break;

            case State.GameOver:
                StopMusicEvent("Music_General_Stop");
                break;

            case State.DisplayComic:
                // The stop cue is fired through StartMusicEvent, so it stops and replaces the
                // tracked comic music.
                StartMusicEvent("Music_Comic_Stop");
                break;
        }

        // Need to tally poachers based on new level, so do it here at every Start
        if (newState == State.Start)
        {
            ScoreController.instance.CountPoachers();
        }
    }

    /// <summary>
    /// Runs once for each time the state is entered. If the transition or scene is still loading,
    /// it falls through without changing state, and the state machine presumably runs it again.
    /// </summary>
    IEnumerator LoadingUpdate()
    {
        // The comic displays before the action even starts
        if (SessionController.instance.currentLevel.startOfLevelStoryIndex != -1 && (!SessionController.instance.isTutorial || cameFromSplashScreen))
        {
            cameFromSplashScreen = false;
            StoryPanel.instance.BringInComic(false, true);
            stateMachine.state = State.DisplayComic;
            StartMusicEvent("Music_Comic_Start");
        }
        else
        {
            // Waits until both the level transition and the scene load have finished before moving
            // on.
            if (LevelTransition.instance.state != LevelTransition.State.Loading &&
                !LoadController.instance.isLoading)
            {
                // Skip start screen if replaed
                if (quickReset || SessionController.instance.isTutorial)
                {
                    LevelTransition.instance.TransitionToLevel();
                    // This path goes straight to Running without passing through Start, so
                    // poachers are counted here by hand.
                    ScoreController.instance.CountPoachers();
                    stateMachine.state = State.Running;
                    quickReset = false;
                }
                else
                {
                    stateMachine.state = State.Start;
                }
            }
        }
        yield break;
    }

    IEnumerator StartUpdate()
    {
        bool start = GameUIController.instance.HasUserPressedPlayButton();

        if (start)
        {
            LevelTransition.instance.TransitionToLevel();
            stateMachine.state = State.Running;
        }

        yield break;
    }

    /// <summary>
    /// The score is saved before anything else, so it is kept even if the player leaves while the
    /// tally screen is showing.
    /// </summary>
    IEnumerator FinishUpdate()
    {
        bool onTutorial = SessionController.instance.isTutorial;

        // Save Score
        SaveSettings.SaveLevelCompletion(
            SessionController.instance.currentLevel,
            ScoreController.instance.coinsCollected,
            ScoreController.instance.poachersKilled,
            ScoreController.instance.GetNumStars());

        // Meet check met or bail if already done
        if (!onTutorial && !SessionController.instance.currentLevel.isBoss)
        {
            bool readyToContinue = false;
            // The first touch finishes the tally at once. Continuing then needs the continue
            // button, so a single tap can never skip both steps.
            while (!readyToContinue)
            {
                bool screenTouch = false;
                // Touch check
                foreach (Touch t in Input.touches) {
                    if (t.phase == TouchPhase.Began)
                        screenTouch = true;
                }

                if (GameUIController.instance.HasScoreFinishedTallying())
                {
                    if (GameUIController.instance.HasUserPressedContinueButton())
                    {
                        readyToContinue = true;
                    }
                }
                // Force finish stat tally
                else if (screenTouch)
                {
                    DebugUtils.Log("Forcing finish");
                    GameUIController.instance.ForceScoreToTally();
                }

                yield return null;
            }
        }

        if (SessionController.instance.currentLevel.isBoss)
        {
            // Wait two seconds before playing out smash sequence (starts when player hits the boss)
            yield return new WaitForSeconds(2.0f);
        }

        // Prep
        ScoreController.instance.Reset();

        int endOfLevelStory = SessionController.instance.currentLevel.endOfLevelStoryIndex;

        if (endOfLevelStory != -1)
        {
            // Display comic
            StoryPanel.instance.BringInComic(true, false);
            StartMusicEvent("Music_Comic_Start");

            // Wait for it to be on screen before transitioning
            while (StoryPanel.instance.isTransitioning)
                yield return null;
        }

        if (SessionController.instance.currentLevel.isBoss)
        {
            // Store the level type in order to check when it's at the end of the game
            LevelSettings.Level.Type levelType = SessionController.instance.currentLevel.type;
            // Advances before loading, so currentLevel below refers to the next level.
            SessionController.instance.NextLevel();
            // When it's after a boss level, it loads the next level cache after the comic displays
            if (endOfLevelStory != -1)
            {
                // Do not pre-load next level on world 3 before comic for paywall because there's no playable levels on world 4
                if (SessionController.instance.worldIndex < 3 || DonateController.instance.madeMinimumDonation)
                {
                    LevelTransition.instance.LoadLevel(SessionController.instance.currentLevel.scene);
                }
                stateMachine.state = State.DisplayComic;
            }
            else
            {
                // Exit condition for beating the final boss
                if (levelType == LevelSettings.Level.Type.FinalBoss)
                {
                    GameFinishedScreen.instance.BringIn();

                    // The coroutine is held here forever so no other state is entered. The
                    // following scene load or end screen takes over from here.
                    while (true)
                        yield return null;
                }

                // If this boss isn't last in a sequence and doesn't have a story, load the next level loading scene
                LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene,
                                                                      LoadController.ScreenType.Informative);


                while (true)
                    yield return null;
            }
        }
        else
        {
            // This is the normal path: the next level loads in the background into the same scene,
            // and LoadingNextLevelUpdate waits for it.
            SessionController.instance.NextLevel();

            // Load level with their script now, their state machine wont start until they are ready
            LevelTransition.instance.LoadLevel(SessionController.instance.currentLevel.scene);

            // Remove tutorial levels from cache. They're an unpleasant loading experience
            if (SessionController.instance.isTutorial && SessionController.instance.nextLevel.type != LevelSettings.Level.Type.Tutorial)
            {
                // Ask for caching while level is loading asynchonously
                LevelTransition.instance.CacheLevel(SessionController.instance.nextLevel.scene);
            }

            // Check if the level has a comic
            if (endOfLevelStory != -1)
            {
                // Set the player to run
                player.OnLevelStarted();

                // Ask for comic to appear
                stateMachine.state = State.DisplayComic;
            }
            else
            {
                // Set the load state
                stateMachine.state = State.LoadingNextLevel;
            }
        }

        yield break;
    }

    IEnumerator LoadingNextLevelUpdate()
    {
        // Wait for it to be ready
        if (!LevelTransition.instance.levelReady || LevelTransition.instance.isLoading)
        {
            LoadController.instance.ShowLoadingMessage(true);
        }

        // Both conditions must be clear, because a level can report ready while a cache load is
        // still running.
        while (!LevelTransition.instance.levelReady || LevelTransition.instance.isLoading)
        {
            yield return null;
        }

        // buffer wait to ensure the little animation can play out completely
        yield return new WaitForSeconds(0.1f);

        LoadController.instance.ShowLoadingMessage(false);

        // Set the player to run
        player.OnLevelStarted();

        if (SessionController.instance.isTutorial)     // tutorial
        {
            stateMachine.state = State.Running;
            LevelTransition.instance.TransitionToLevel();
        }
        else
        {
            stateMachine.state = State.Start;
        }

        // Kept alive so this update does not run again while the new state takes over.
        while (true)
            yield return null;
    }

    IEnumerator GameOverUpdate()
    {
        // Leaves time for the lose music and the death to play out before the level reloads with
        // the fail screen.
        yield return new WaitForSeconds(3.0f);
        LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene,
                                                              LoadController.ScreenType.Fail);

        while (true)
            yield return null;
    }
}
