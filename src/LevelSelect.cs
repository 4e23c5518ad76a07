/*
 * Holds the chosen scene and its world and level indices, then launches it through
 * SessionController and LoadController. For world index 3 or above it first asks DonateController
 * to show a paywall unless the minimum donation was made.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	string _selectedLevel = string.Empty;
	int _worldIndex = -1;
	int _levelIndex = -1;

	public void SetSelectedLevel(string scene, int worldIndex, int levelIndex)
	{
		DebugUtils.Log("setting selected level to " + scene);
		_selectedLevel = scene;
		_worldIndex = worldIndex;
		_levelIndex = levelIndex;
	}

	private void LaunchLevel()
	{
		// Nothing launches until SetSelectedLevel has supplied a non-empty scene name.
		if(_selectedLevel != string.Empty)
		{
						SessionController.instance.SetCurrentLevel(_worldIndex, _levelIndex);
						LoadController.instance.LoadLevel(_selectedLevel, LoadController.ScreenType.Informative);
				}
	}

	public void GoToSelectedLevel ()
	{

			if(_worldIndex >= 3 && !DonateController.instance.madeMinimumDonation)
			{
					DonateController.instance.ShowPaywall((bool donated) => 
					{
							if(donated)
							{
								LaunchLevel();
							}
					}); // need to donate to play these 
			}
			else
			LaunchLevel();
	}

}
