/*
 * Plays a slideshow of the unlocked comic pages on a single sprite. Start builds the page list
 * from the comic database, initializing the database first if needed, and Update adds frame time
 * to a timer while playing and moves on once a page's duration is reached. NextPage and
 * PreviousPage stop at the ends instead of wrapping around, and both swap the sprite's texture and
 * reset the timer and the time/page label. StartComicPlayback and StopComicPlayback set the index
 * to -1 and call NextPage so the first page shows, and TogglePlaying only flips the playing flag
 * and the button label.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicController : MonoBehaviour
{
    public GameObject _comicPanelPrefab;

    [SerializeField]
    GameObject _comicPageSprite;

    [SerializeField]
    ComicDatabase _comicDB;

    [SerializeField]
    SpriteText _displayDuration;

    [SerializeField]
    SpriteText _playPauseText;

    List<ComicPage> _comicPages;

    int pageIndex;
    float pageTimer;
    bool isPlaying;

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!_comicDB.isInitialized)
        {
            _comicDB.Initialize();
        }

        if (_comicDB.pages != null)
        {
            DebugUtils.Log("Comic Pages: " + _comicDB.pages.Count);
        }
        else
        {
            DebugUtils.Log("ComicDB.Pages is NULL");
        }

        if (_comicDB.comicImages != null)
        {
            DebugUtils.Log("Comic Images: " + _comicDB.comicImages.Count);
        }
        else
        {
            DebugUtils.Log("Comic Images is NULL");
        }


        _comicPages = new List<ComicPage>();
        // Only unlocked pages are kept, so pageIndex counts positions in this filtered list, not
        // in the database.
        foreach (ComicPage page in _comicDB.pages)
        {
            if (page.isUnlocked)
            {
                _comicPages.Add(page);
            }
        }
    }

    void Update()
    {

        if (isPlaying)
        {
            pageTimer += Time.deltaTime;
            _displayDuration.Text = "Time: " + Mathf.FloorToInt(pageTimer) + " / " + _comicPages[pageIndex].displayDuration +
           "\nPage: " + (pageIndex + 1) + " / " + _comicPages.Count;

            // On the last page NextPage keeps the same index, so playback stays on that page and
            // its timer starts over each time the duration runs out.
            if (pageTimer >= _comicPages[pageIndex].displayDuration)
            {
                NextPage();
            }
        }
    }

    public void NextPage()
    {
        // Clamps at the last page: with 3 pages and pageIndex 2, 2 + 1 >= 3 adds 0, so only the
        // timer restarts; from -1 the index becomes 0.
        pageIndex += (pageIndex + 1 >= _comicPages.Count) ? 0 : 1;

        _comicPageSprite.renderer.material.mainTexture = _comicPages[pageIndex].texture;

        pageTimer = 0;
        _displayDuration.Text = "Time: " + Mathf.FloorToInt(pageTimer) + " / " + _comicPages[pageIndex].displayDuration +
           "\nPage: " + (pageIndex + 1) + " / " + _comicPages.Count;
    }

    public void PreviousPage()
    {
        // Clamps at the first page: from index 0, 0 - 1 < 0 subtracts nothing.
        pageIndex -= (pageIndex - 1 < 0) ? 0 : 1;

        _comicPageSprite.renderer.material.mainTexture = _comicPages[pageIndex].texture;

        pageTimer = 0;
        _displayDuration.Text = "Time: " + Mathf.FloorToInt(pageTimer) + " / " + _comicPages[pageIndex].displayDuration +
           "\nPage: " + (pageIndex + 1) + " / " + _comicPages.Count;
    }

    public void StartComicPlayback()
    {
        isPlaying = true;
        // -1 so that the increment in NextPage lands on page 0.
        pageIndex = -1;
        NextPage();
    }

    public void StopComicPlayback()
    {
        isPlaying = false;
        _playPauseText.Text = ">";
        // Stopping goes back to the first page, with its timer and label reset.
        pageIndex = -1;
        NextPage();
    }

    public void TogglePlaying()
    {
        isPlaying = !isPlaying;
        _playPauseText.Text = (isPlaying) ? "II" : ">";
    }
}

/// <summary>
/// displayDuration is compared in seconds against pageTimer, which accumulates Time.deltaTime.
/// </summary>
public class ComicPage
{
    public float displayDuration;
    public Texture2D texture;
    public bool isUnlocked;

    public ComicPage(float displayDuration, Texture2D texture, bool isUnlocked)
    {
        this.displayDuration = displayDuration;
        this.texture = texture;
        this.isUnlocked = isUnlocked;
    }
}
