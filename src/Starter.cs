/*
 * Startup coroutine. After one frame it starts analytics, applies the saved sound setting and
 * shows a splash screen for two seconds. It then loads the tutorial for first-time players, or
 * when the first level is not yet completed, and the main menu otherwise.
 */
using System.Collections;
using UnityEngine;

public class Starter : MonoBehaviour
{
	[SerializeField]
	private UIPanel _loadingSplashPanel;
	
	[SerializeField]
	private UIPanel _dortevanSplashPanel;
	
	private void Awake ()
	{
	}

	private IEnumerator Start ()
	{
		var firstTimePlay = new Framework.GameSettingBool("FIRST_TIME_PLAY", true);
		
		yield return null;

		FlurryAnalyticsBackend.Init(BuildPrefs.GetString("FLURRY_KEY"));

		SaveSettings.RhinoSave saveData = SaveSettings.rhinoSave;

		// Sound and music share the single soundOn flag, so both are fully on or both off.
		SoundManager.instance.SoundLevel = saveData.soundOn ? 1.0f : 0.0f;
		SoundManager.instance.MusicLevel = saveData.soundOn ? 1.0f : 0.0f;

		_loadingSplashPanel.Dismiss();
		_dortevanSplashPanel.BringIn();
		
		yield return new WaitForSeconds(2.0f);
		
		_dortevanSplashPanel.Dismiss();

		SessionController.instance.SetCurrentLevel(0, 0);

		// When the tutorial is chosen, the first-play flag is cleared and saved at once, so the
		// next launch checks only whether the first level of the first world is completed.
		if (firstTimePlay == true || !SaveSettings.rhinoSave.GetLevelInfo(LevelSettings.instance.worlds[0].levels[0]).completed)
		{
				firstTimePlay.Set(false);
				PlayerPrefs.Save();
			
			GameController.cameFromSplashScreen = true;
			LoadController.instance.LoadLevel("Tutorial", LoadController.ScreenType.Splash);
		}
		else
		{
			MainMenuFunctions.cameFromSplashScreen = true;
			LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Splash);
		}
	}
}
