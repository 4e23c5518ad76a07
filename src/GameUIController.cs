/*
 * Drives the in-level UI from GameController's state machine. On each state change it first
 * removes the UI of the state being left, then brings in the UI of the state being entered: start
 * screen, HUD, finish screen, fades and cinema bars. Tutorial sessions never get the HUD, and the
 * finish screen is skipped for tutorials and boss levels. It also passes the game controller's
 * queries through to the start and finish screens, holds the callbacks for pause, sound and menu
 * buttons, and animates a full-screen fade sprite with one coroutine at a time.
 */
using UnityEngine;
using System.Collections;

public class GameUIController : SingletonBehaviour<GameUIController>
{
    [SerializeField]
    Camera _uiCamera;

    [SerializeField]
    Sprite _fadeSprite;

    [SerializeField]
    UIPanel _hudPanel;

    [SerializeField]
    UIPanel _pausePanel;

    [SerializeField]
    StartScreen _startScreen;

    [SerializeField]
    FinishScreen _finishScreen;

    [SerializeField]
    UIButton _soundButton;

    [SerializeField]
    UIPanel[] _cinemaBars;

    #region Properties

    bool _isFading = false;

    public bool isTransitioning
    {
        get
        {
            return _hudPanel.IsTransitioning || _pausePanel.IsTransitioning ||
                _startScreen.isTransitioning || _finishScreen.isTransitioning;
        }
    }

    #endregion

    public override void Awake()
    {
        base.Awake();

        // Makes the fade sprite cover the UI camera's view: the height is twice the orthographic
        // size and the width is that times the aspect ratio, so a size of 384 on a 1024x768 screen
        // gives 1024 by 768.
        _fadeSprite.SetSize((float)Screen.width * (_uiCamera.orthographicSize * 2f) / (float)Screen.height, _uiCamera.orthographicSize * 2f);
    }

    void Start()
    {
        // The handler is removed again in OnDestroy so the state machine never calls a destroyed
        // controller.
        GameController.instance.stateMachine.onStateEnter += OnGameStateChange;
        // The sound button object is shown only while the saved setting has sound on.
        _soundButton.gameObject.active = SaveSettings.rhinoSave.soundOn;
    }

    public override void OnDestroy()
    {
        GameController.instance.stateMachine.onStateEnter -= OnGameStateChange;
    }

    #region Game state change hooks.

    void OnGameStateChange(GameController.State oldState, GameController.State newState)
    {
        DebugUtils.Log("Game state changed from " + oldState + " to " + newState + " @ " + Time.realtimeSinceStartup);
        //Actions to be taken when leaving the current state.

        switch (oldState)
        {
            case GameController.State.Start:
                {
                    _startScreen.Dismiss();
                } break;
            case GameController.State.Running:
                {
                    // Leaving Running covers the screen with a fade, and entering Running fades it
                    // back in.
                    Fade(false);
                    if (!SessionController.instance.isTutorial)
                    {
                        DismissHUD();
                    }
                } break;
            case GameController.State.Finish:
                {
                    _finishScreen.Dismiss();
                } break;
        }

        //Things to do when entering new state.
        switch (newState)
        {
            case GameController.State.Start:
                {
                    DismissCinemaBars();
                    _startScreen.BringIn();
                    // Rebuilds the finish screen's poacher icons for the level just loaded.
                    _finishScreen.OnLevelLoaded();
                } break;
            case GameController.State.Running:
                {
                    // The poacher icons are rebuilt whichever way play starts (Start, a quick retry, a comic).
                    _finishScreen.OnLevelLoaded();
                    Fade(true);
                    if (!SessionController.instance.isTutorial)
                    {
                        BringInHUD();
                    }
                    DismissCinemaBars();
                } break;
            case GameController.State.Finish:
                {
                    // Tutorials and boss levels finish without the results screen.
                    if (!SessionController.instance.isTutorial &&
                        !SessionController.instance.currentLevel.isBoss)
                    {
                        _finishScreen.BringIn();
                        DismissCinemaBars();
                    }
                } break;
            case GameController.State.DisplayComic:
                {
                    DismissCinemaBars();
                } break;
        }
    }
    #endregion

    #region Fading

    IEnumerator FadeRoutine(bool fadingIn, float speed)
    {
        // Waits for any fade still running to end first, since the two share the sprite and the
        // flag.
        while(_isFading)
        {
            yield return null;
        }

        _isFading = true;

        _fadeSprite.gameObject.active = true;
        // Runs for about one second of frame time, with t going from 0 to 1.
        for (float t = 0f; t < 1f; t += Time.deltaTime)
        {
            //Alpha should lerp between 1 (fully faded) and 0 (no fading)
            float alpha = Mathf.Clamp01(fadingIn ? Mathf.Min(_fadeSprite.Color.a, 1f - t) : Mathf.Max(_fadeSprite.Color.a, t));
            _fadeSprite.SetColor(new Color(1f, 1f, 1f, alpha));
            yield return null;
        }

        // After fading in, the sprite is hidden so it stops covering the scene; after fading out
        // it stays shown and opaque.
        if(fadingIn)
        {
            _fadeSprite.gameObject.active = false;
        }

        _isFading = false;
    }

    public void Fade(bool fadeIn)
    {
        // A fade requested while another is running is dropped, not queued.
        if(!_isFading)
        {
            StartCoroutine(FadeRoutine(fadeIn, 1f));
        }
    }

    #endregion

    #region UI events

    public bool HasScoreFinishedTallying()
    {
        return _finishScreen.IsTallyFinished();
    }

    public void ForceScoreToTally()
    {
        _finishScreen.ForceTallyToFinish();
    }

    public bool HasUserPressedContinueButton()
    {
        return _finishScreen.continuePressed;
    }

    public bool HasUserPressedPlayButton()
    {
        return _startScreen.playPressed;
    }

    public void QuickReset()
    {
        GameController.instance.QuickReset();
    }

    #endregion
    
    public void BringInHUD()
    {
        _hudPanel.BringIn();
        // Lets GameHUD reset its counts and find the boss; DontRequireReceiver avoids an error
        // when no component handles the message.
        _hudPanel.SendMessage("OnBringIn", SendMessageOptions.DontRequireReceiver);
    }

    public void DismissHUD()
    {
        _hudPanel.Dismiss();
        _hudPanel.SendMessage("OnDismiss", SendMessageOptions.DontRequireReceiver);
    }

    public void BringInCinemaBars()
    {
        foreach (UIPanel bar in _cinemaBars)
        {
            bar.BringIn();
        }
    }

    public void DismissCinemaBars()
    {
        foreach (UIPanel bar in _cinemaBars)
        {
            bar.Dismiss();
        }
    }

    #region UI callbacks

    void PauseGame()
    {
        // Sends the HUD off with the DismissBack transition while the pause panel comes in.
        _hudPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
        _pausePanel.BringIn();
        GameController.instance.SetPaused(true);
    }

    void ContinueGame()
    {
        _hudPanel.BringIn();
        _pausePanel.Dismiss();

        GameController.instance.SetPaused(false);
    }

    void BackToMenu()
    {
        LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Informative);
    }

    void ToggleSound()
    {
        // Flips the saved setting, sets both sound and music to full or silent, shows the button
        // only when sound is on, and saves the new value.
        bool soundOn = SaveSettings.rhinoSave.soundOn;

        soundOn = !soundOn;

        SoundManager.instance.SoundLevel = soundOn ? 1 : 0;
        SoundManager.instance.MusicLevel = soundOn ? 1 : 0;
        _soundButton.gameObject.active = soundOn;

        SaveSettings.SaveMusicAndSoundSettings(soundOn);
        
    }

    void DebugSkipLevel()
    {
        // Skipping a level works only in debug builds.
        if (Debug.isDebugBuild)
        {
            LevelTransition.instance.DebugSkipLevel();
        }
    }

    #endregion
}
