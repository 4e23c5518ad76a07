/*
 * Keeps the in-level HUD in step with ScoreController by polling in Update: the poacher and coin
 * labels are rewritten, and their icons animated, only when a value differs from the last one
 * seen. On boss levels it also follows the TruckBoss hit points and marks one poacher head as
 * defeated for each point lost. GameUIController sends OnBringIn and OnDismiss by SendMessage;
 * OnBringIn picks the boss or normal status display, resets the cached counts and finds the boss.
 */
using UnityEngine;

public class GameHUD : MonoBehaviour
{
    [SerializeField]
    SpriteText _poacherText;

    [SerializeField]
    GameObject _poacherHead;

    [SerializeField]
    SpriteText _coinsText;

    [SerializeField]
    GameObject _coinIcon;

    [SerializeField]
    GameObject _normalLevelStatus;

    [SerializeField]
    GameObject _bossLevelStatus;

    [SerializeField]
    UIStateToggleBtn[] _poacherHeads;


    /// <summary>
    /// Set only on boss levels by OnBringIn and cleared by OnDismiss; while it is null, Update
    /// skips the boss check.
    /// </summary>
    TruckBoss _truckBoss;
    int _truckHealth;
    int _poachersKilled;
    int _coinsCollected;

    void Update()
    {
        if (ScoreController.instance.poachersKilled != _poachersKilled)
        {
            _poacherText.Text = ScoreController.instance.poachersKilled.ToString();
            _poachersKilled = ScoreController.instance.poachersKilled;
            _poacherHead.animation.Rewind();
            _poacherHead.animation.Play();
        }

        if (ScoreController.instance.coinsCollected != _coinsCollected)
        {
            _coinsText.Text = ScoreController.instance.coinsCollected.ToString();
            _coinsCollected = ScoreController.instance.coinsCollected;
            _coinIcon.animation.Rewind();
            _coinIcon.animation.Play();
        }

        if(_truckBoss != null && _truckHealth != _truckBoss.hitPoints)
        {
            for (int i = 0; i < _poacherHeads.Length; i++)
            {
                if(_poacherHeads[i] != null)
                {
                    // Heads already marked are skipped so each one plays its animation only once.
                    bool isAlreadyDefeated = _poacherHeads[i].StateName == "Defeated";
                    // Heads with an index below the points lost are defeated: starting at 5 and
                    // now at 3, heads 0 and 1 are marked.
                    bool livesWereLost = i < _truckBoss.startingHitPoints - _truckBoss.hitPoints;
                    if (!isAlreadyDefeated && livesWereLost)
                    {
                        _poacherHeads[i].SetToggleState("Defeated");
                        _poacherHeads[i].animation.Play();
                    }
                }
            }
            _truckHealth = _truckBoss.hitPoints;
        }
    }

    void OnBringIn()
    {
        //Set boss/normal HUD appropriately
        _bossLevelStatus.SetActiveRecursively(SessionController.instance.currentLevel.isBoss);
        _normalLevelStatus.SetActiveRecursively(!SessionController.instance.currentLevel.isBoss);

        // The cached counts are zeroed, so a nonzero score still makes the next Update rewrite the
        // label and play the icon animation.
        _poachersKilled = 0;
        _coinsCollected = 0;
        _poacherText.Text = ScoreController.instance.poachersKilled.ToString();
        _coinsText.Text = ScoreController.instance.coinsCollected.ToString();

        if (SessionController.instance.currentLevel.isBoss)
        {
            _truckBoss = FindObjectOfType(typeof(TruckBoss)) as TruckBoss;
            // Caching the current hit points means no head changes until the boss loses a point.
            _truckHealth = _truckBoss.hitPoints;

            foreach (UIStateToggleBtn head in _poacherHeads)
            {
                head.controlIsEnabled = false;
                head.SetToggleState("Normal");
            }
        }

    }

    void OnDismiss()
    {
        _truckBoss = null;
    }
}
