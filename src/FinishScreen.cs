/*
 * Runs the end-of-level results screen. BringIn shows the panels, hides the buttons and stars,
 * resets state and starts CountUpPoachersKilled. That coroutine reveals the poacher icons one at a
 * time, counts the coins up, lights the stars, brings in the title panel and finally enables the
 * buttons. The tally, WaitOrSkip and ForceTallyToFinish share _tallyFinished: setting it early
 * cuts every wait short and silences the sounds, while the remaining steps still set the final
 * values. OnLevelLoaded rebuilds the icon row from ScoreController and must run before the tally,
 * which indexes the icons by poacher number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinishScreen : MonoBehaviour
{
    #region UI objects

    [SerializeField]
    UIPanel _resultsPanel;

    [SerializeField]
    UIPanel _titlePanel;

    [SerializeField]
    SpriteText _titleText;

    [SerializeField]
    SpriteText _coinResults;

    [SerializeField]
    GameObject[] _buttons;

    [SerializeField]
    GameObject[] _stars;

    [SerializeField]
    GameObject _coinIcon;

    [SerializeField]
    float _timeBeforeCoinChange = 0;

    [SerializeField]
    float _timeBeforeIconChanges = 0;

    [SerializeField]
    GameObject _poacherSpritePrefab;
    /// <summary>
    /// One icon per poacher in the current level, created by RebuildPoacherIcons; Awake creates the
    /// empty list.
    /// </summary>
    List<UIStateToggleBtn> _poacherSprites;

    [SerializeField]
    Transform _poacherSpritesRoot;

    #endregion

    #region Properties

    public bool inView { get; private set; }

    public bool continuePressed { get; private set; }

    /// <summary>
    /// Set at the end of the tally or by ForceTallyToFinish; WaitOrSkip and the tally loops check
    /// it to stop waiting.
    /// </summary>
    bool _tallyFinished = false;

    public bool isTransitioning
    {
        get
        {
            return _resultsPanel.IsTransitioning || _titlePanel.IsTransitioning;
        }
    }

    #endregion

    #region UI callbacks

    public void ContinuePressed()
    {
        continuePressed = true;
    }

    #endregion

    #region Score display

    void RebuildPoacherIcons()
    {
        DebugUtils.Log("number of enemies in level " + ScoreController.instance.numberOfPoachers);
        // Old icons are destroyed first so the count always matches the current level.
        foreach (UIStateToggleBtn sprite in _poacherSprites)
        {
            Destroy(sprite.gameObject);
        }
        _poacherSprites.Clear();

        int numIcons = ScoreController.instance.numberOfPoachers;
        int iconsPerRow = 4;

        // Above 4 icons the row holds ceil(n/2) but never more than 4: 5 icons give 3 per row in 2
        // rows, 6 give 3 per row, and 9 give 4 per row in 3 rows.
        if (numIcons > iconsPerRow)
        {
            iconsPerRow = Mathf.Min(iconsPerRow, Mathf.CeilToInt(numIcons / 2f));
        }

        int rows = Mathf.CeilToInt((float)numIcons / iconsPerRow);

        // itemMax is the number of icons in the row being filled, used to center that row.
        int xIndex = 0, yIndex = 0, itemMax = Mathf.Min(numIcons, iconsPerRow);

        for (int i = 0; i < numIcons; i++)
        {
            GameObject sprite = Instantiate(_poacherSpritePrefab) as GameObject;
            sprite.transform.parent = _poacherSpritesRoot;
            // Icons sit 100 units apart and centered: with itemMax 3 the x values are -100, 0 and
            // 100, and the rows are centered vertically with the first row on top.
            sprite.transform.localPosition = new Vector3(xIndex * 100 - (itemMax - 1) * 100 * 0.5f, -yIndex * 100 + (rows - 1) * 100 * 0.5f, 0);
            sprite.transform.localRotation = Quaternion.identity;
            UIStateToggleBtn stateToggle = sprite.GetComponent<UIStateToggleBtn>();
            _poacherSprites.Add(stateToggle);
            stateToggle.controlIsEnabled = false;
            xIndex++;

            if (xIndex == iconsPerRow)
            {
                yIndex++;
                xIndex = 0;
                // The next row holds min(remaining, iconsPerRow): for 5 icons at 3 per row, 2
                // remain after i = 2, so the second row is centered at -50 and 50.
                itemMax = Mathf.Min(numIcons - i - 1, iconsPerRow);
            }
        }
    }

    #endregion

    #region Unity messages

	void Awake () 
    {
        _poacherSprites = new List<UIStateToggleBtn>();
	}

    IEnumerator Start()
    {
        continuePressed = false;
        inView = false;

        // Waits one frame, then turns off input on any icons present, so the icons only display
        // state.
        yield return null;        

        foreach (UIStateToggleBtn button in _poacherSprites)
        {
            button.controlIsEnabled = false;
        }
    }

    void Update()
    {
    }

    #endregion

    public void OnLevelLoaded()
    {
        RebuildPoacherIcons();
    }

    public void BringIn()
    {
        if (inView)
        {
            return; //No need to go any further. already in view.
        }

        GetComponent<UIPanel>().BringIn();
        _resultsPanel.BringIn();

        //Disable buttons until score tallying is done
        foreach (GameObject button in _buttons)
        {
            button.SetActiveRecursively(false);
        }

        foreach (GameObject star in _stars)
        {
            star.active = false;
        }

        continuePressed = false;
        foreach (UIStateToggleBtn sprite in _poacherSprites)
        {
            sprite.SetToggleState("Normal");
        }

        // Cleared before the coroutine starts, otherwise a flag left over from the last tally
        // would skip every wait at once.
        _tallyFinished = false;
        StartCoroutine(CountUpPoachersKilled());

        inView = true;
    }

    /// <summary>
    /// Counts frame time until the given seconds pass, ending early as soon as _tallyFinished is
    /// set; with zero or fewer seconds it returns at once.
    /// </summary>
    IEnumerator WaitOrSkip(float seconds)
    {
        float t = 0;
        while (t < seconds)
        {
            if (_tallyFinished)
            {

                yield break;
            }
            t += Time.deltaTime;
            yield return null;
        }
    }

    [SerializeField]
    float _leadInTime = 1;

    [SerializeField]
    float _coinsPerSecond = 10;

    [SerializeField]
    float _maximumCoinTime = 3f;

    [SerializeField]
    float _timeBetweenIconChanges = 0.5f;

    IEnumerator CountUpPoachersKilled()
    {
        _coinResults.Text = "0";
        //Wait until the results panel is finished entering
        while (_resultsPanel.IsTransitioning)
        {
            yield return null;
        }
        
        // Indexes _poacherSprites by poacher number, so RebuildPoacherIcons must already have
        // built one icon per poacher.
        int totalPoachers = ScoreController.instance.numberOfPoachers;

        for (int i = 0; i < totalPoachers; i++)
        {
            // Every icon bounces, and only defeated poachers switch to the Defeated state and play
            // their death sound.
            _poacherSprites[i].animation.Rewind();
            _poacherSprites[i].animation.Play();
            if (!ScoreController.instance.IsPoacherAlive(i))
            {
                _poacherSprites[i].SetToggleState("Defeated");
                if (!_tallyFinished)
                {
                    SoundController.FireEvent(ScoreController.instance.GetPoacherDeathSound(i));
                }
            }
            else if (!_tallyFinished)
            {
                SoundController.FireEvent("Poacher_General_Jump");
            }
            yield return StartCoroutine(WaitOrSkip(_timeBetweenIconChanges));
        }

        int collectedCoins = ScoreController.instance.coinsCollected;
        float coinCount = 0;

        float coinSpeed = _coinsPerSecond;

        DebugUtils.Log("coinspeed " + coinSpeed);

        DebugUtils.Log((coinSpeed * collectedCoins) + ">" + _maximumCoinTime);
        // Caps how long the count-up lasts: 50 coins at 10 per second would take 5 s, so with a 3
        // s cap the speed becomes 50 / 3, about 16.7 coins per second.
        if (collectedCoins / coinSpeed > _maximumCoinTime)
        {
            coinSpeed = collectedCoins / _maximumCoinTime;
        }

        DebugUtils.Log("coinspeed " + coinSpeed);

        yield return StartCoroutine(WaitOrSkip(_leadInTime));
        yield return StartCoroutine(WaitOrSkip(_timeBeforeCoinChange));

        float pitch = 1;

        // A skip ends this loop at once, and the label is then set to the exact total below.
        while (coinCount < collectedCoins && !_tallyFinished)
        {
            // Each time the coin animation ends it restarts with a coin sound pitched 0.05 higher
            // than the last, so the sound rises while the count runs.
            if (!_coinIcon.animation.isPlaying)
            {
                _coinIcon.animation.Rewind();
                _coinIcon.animation.Play();
                if(!_tallyFinished)
                {
                    int id = SoundController.FireEvent("Coin_Collect1");

                    pitch += 0.05f;
                    AudioChannel channel = SoundController.GetAudioChannel(id);
                    if (channel != null && channel.m_source != null)
                    {
                        channel.m_source.pitch = pitch;
                    }
                }
            }
            // The count builds up in fractions and is clamped so the label never shows more than
            // the total.
            coinCount += Time.deltaTime * coinSpeed;
            if (coinCount > collectedCoins)
            {
                coinCount = collectedCoins;
            }

            _coinResults.Text = ((int)coinCount).ToString();
            yield return null;
        }

        _coinResults.Text = collectedCoins.ToString();

        yield return StartCoroutine(WaitOrSkip(_timeBeforeIconChanges));

        int numStars = ScoreController.instance.GetNumStars();
        // Starts at 0.9 and goes up by 0.1 before each sound, so the stars play at pitch 1.0, 1.1
        // and 1.2.
        pitch = 0.9f;
        // Shows the lesser of the stars earned and the star objects available.
        for (int i = 0; i < _stars.Length && i < numStars; i++)
        {
            _stars[i].active = true;
            _stars[i].animation.Rewind();
            _stars[i].animation.Play();
            if(!_tallyFinished)
            {
                int id = SoundController.FireEvent("Poacher_General_Jump");
                pitch += 0.1f;
                AudioChannel channel = SoundController.GetAudioChannel(id);
                if (channel != null && channel.m_source != null)
                {
                    channel.m_source.pitch = pitch;
                }
            }
            yield return StartCoroutine(WaitOrSkip(_timeBetweenIconChanges));
        }

        _titlePanel.BringIn();
        _titleText.Text = ScoreController.instance.GetEndWording();
        while (_titlePanel.IsTransitioning && !_tallyFinished)
        {
            yield return null;
        }
        if (!_tallyFinished && numStars == 3)
        {
            SoundController.FireEvent("Rhino_Yeah");
        }
        // Buttons come back only here, after the tally, so the player can continue only once the
        // results are shown or skipped.
        foreach (GameObject button in _buttons)
        {
            button.SetActiveRecursively(true);
            button.animation.Rewind();
            button.animation.Play();
        }

        // Marks the tally done so IsTallyFinished reports true and any later wait returns at once.
        _tallyFinished = true;
    }

    public bool IsTallyFinished()
    {
        return _tallyFinished;
    }

    public void ForceTallyToFinish()
    {
        _tallyFinished = true;
    }

    public void Dismiss()
    {
        if (!inView)
        {
            return; //Was not brought in
        }

        _resultsPanel.Dismiss();
        _titlePanel.Dismiss();

        inView = false;
    }
}
