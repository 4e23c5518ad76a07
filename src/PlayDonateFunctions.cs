/*
 * Button handlers. Play hides the comic when a game is running and shows the main menu otherwise.
 * Donate opens the paywall and acts as Play only on success.
 */
using UnityEngine;

public class PlayDonateFunctions : MonoBehaviour
{
	private void PlayPressed()
	{
		if (GameController.hasInstance == true)
		{
			GameController.instance.HideComic();
		}
		else
		{
			MainMenuFunctions.instance.ShowMainMenu();
		}
	}

	
	private void DonatePressed()
	{
		DonateController.instance.ShowPaywall((bool success) => {
			if (success == true) PlayPressed();
		});
	}
}
