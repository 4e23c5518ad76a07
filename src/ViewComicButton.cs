/*
 * Shows either the view button or the locked sprite, depending on whether the save data unlocks
 * story _storyIndex, and when pressed asks MainMenuFunctions to show that comic.
 */
using UnityEngine;

public class ViewComicButton : MonoBehaviour 
{
    [SerializeField]
    GameObject _lockedSprite;

    [SerializeField]
    GameObject _viewButton;

    [SerializeField]
    int _storyIndex;

	void Start () 
    {
        bool isUnlocked = SaveSettings.rhinoSave.IsStoryUnlocked(_storyIndex);
        _viewButton.active = isUnlocked;
        _lockedSprite.active = !isUnlocked;
	}

    void ShowComic()
    {
        MainMenuFunctions.instance.ShowComic(_storyIndex);
    }
}
