/*
 * Sets up the level-select map. Awake sizes the scroll list to the screen, and Start maps each
 * LevelSettings.Level to the LevelButton that stands for it under the scroll items. When the map
 * comes into view, it enables the buttons from the save data, selects and scrolls to the last
 * unlocked level, and lays the map pages out side by side. A button is unlocked when its level is
 * completed or is the last unlocked level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEnabler : MonoBehaviour
{
    #region Object references

    [SerializeField]
    GameObject _mapScrollItems;
    [SerializeField]
    UIScrollList _mapScroller;
    [SerializeField]
    GameObject _playButton;

    Dictionary<LevelSettings.Level, LevelButton> _buttonManagers;

    #endregion

    void Awake()
    {
        // The viewable width keeps the screen's aspect at a height of 768: 1024x768 gives 1024,
        // and 1920x1080 gives about 1365.3.
        float width = (float)Screen.width / Screen.height * 768f;
        _mapScroller.viewableArea = new Vector2(width, 768);
    }

    void Start()
    {
        _buttonManagers = new Dictionary<LevelSettings.Level, LevelButton>();
        foreach (Component component in _mapScrollItems.GetComponentsInChildren(typeof(LevelButton)))
        {
            LevelButton manager = component as LevelButton;
            // Every button needs valid indices, and each level may belong to one button only,
            // since Add throws on a duplicate key.
            LevelSettings.Level level = LevelSettings.instance.worlds[manager.worldIndex].levels[manager.levelIndex];
            _buttonManagers.Add(level, manager);
        }
    }

    #region parallax

    public void ScrollToButton(GameObject button, bool immediate)
    {
        // Resetting the scroll first makes the button's offset relative to the start of the list;
        // dividing by 2048 turns it into a 0 to 1 position, so a button 1024 units in gives 0.5.
        _mapScroller.ScrollPosition = 0;
        float scrollerX = _mapScroller.transform.position.x;
        float buttonX = (button.transform.position.x - scrollerX) / (2048f);

        if (immediate)
        {
            _mapScroller.ScrollPosition = Mathf.Clamp01(buttonX);
        }
        else
        {
            _mapScroller.ScrollListTo(Mathf.Clamp01(buttonX));
        }
    }

    #endregion

    public void PopPlayButton()
    {
        _playButton.animation.Rewind();
        _playButton.animation.Play();
    }

    #region Maps item functions

    public void MapComingIntoView()
    {
        EnableButtonsFromSaveData();

        LevelSettings.Level lastLevel = SaveSettings.rhinoSave.GetLastUnlockedLevel();

        if (_buttonManagers.ContainsKey(lastLevel))
        {
            LevelButton manager = _buttonManagers[lastLevel];
            manager.Select();
            ScrollToButton(manager.gameObject, true);
            PopPlayButton();
        }

        // Each item after the first is placed 1024 units to the right of the one before it.
        for (int i = 1; i < _mapScroller.Count; i++)
        {
            _mapScroller.GetItem(i).transform.localPosition = _mapScroller.GetItem(i - 1).transform.localPosition + Vector3.right * 1024f;
        }
    }

    /// <summary>
    /// Used for debugging
    /// </summary>
    public void CompleteOneLevel()
    {
        SaveSettings.RhinoSave save = SaveSettings.rhinoSave;
        // Marks the last unlocked level as completed, then refreshes the buttons so the next level
        // opens.
        SaveSettings.SaveLevelCompletion(save.GetLastUnlockedLevel(), 0, 0, 1);

        EnableButtonsFromSaveData();
    }

    void EnableButtonsFromSaveData()
    {
        SaveSettings.RhinoSave save = SaveSettings.rhinoSave;
        EnableButtonsFromSaveData(save);
    }

    void EnableButtonsFromSaveData(SaveSettings.RhinoSave save)
    {
        LevelSettings.Level lastLevel = save.GetLastUnlockedLevel();
        foreach (LevelSettings.Level level in _buttonManagers.Keys)
        {
            LevelButton manager = _buttonManagers[level];
            SaveSettings.LevelSaveInfo levelInfo = save.GetLevelInfo(level);
            if (levelInfo == null)
                DebugUtils.LogError("Level " + level.title + " info is null!");
            // Stars are shown only for completed levels, because Init gets the completed flag as
            // played.
            bool unlocked = levelInfo.completed || level == lastLevel;
            manager.Init(levelInfo.starRating, unlocked, levelInfo.completed);
        }
    }

    #endregion
}
