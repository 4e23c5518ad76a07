using UnityEngine;

public class PlayDonateFunctions : MonoBehaviour
{
	/// <summary>
	/// Inside a game the comic is hidden; otherwise the main menu is shown instead.
	/// </summary>
	private void PlayPressed()
	{
		if (SingletonBehaviour<GameController>.hasInstance == true)
		{
			SingletonBehaviour<GameController>.instance.HideComic();
		}
		else
		{
			SingletonBehaviour<MainMenuFunctions>.instance.ShowMainMenu();
		}
	}

	
	private void DonatePressed()
	{
		// Play only continues after a successful payment; a failed or cancelled paywall leaves the
		// screen as is.
		SingletonBehaviour<DonateController>.instance.ShowPaywall((bool success) => {
			if (success == true) PlayPressed();
		});
	}
}
