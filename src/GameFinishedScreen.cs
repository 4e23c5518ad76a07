/*
 * Shows the end-of-game panel after dismissing the cinema bars; both button callbacks load the
 * main menu scene, and WWFPressed first sets MainMenuFunctions.showWWFOnStart.
 */
using UnityEngine;

public class GameFinishedScreen : SingletonBehaviour<GameFinishedScreen>
{
    [SerializeField]
    UIPanel _panel;

    public void BringIn()
    {
        GameUIController.instance.DismissCinemaBars();

        _panel.BringIn();
    }

    #region UI Callbacks

    void MenuPressed()
    {
        LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Informative);
    }

    void WWFPressed()
    {
        MainMenuFunctions.showWWFOnStart = true;
        LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Informative);
    }

    #endregion
}
