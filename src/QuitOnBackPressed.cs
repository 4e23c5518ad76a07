/*
 * When Escape is pressed, which is Android's back button, shows a quit confirmation and quits only
 * if the user confirms.
 */
using UnityEngine;

public class QuitOnBackPressed : MonoBehaviour
{
	private bool _showingDialog = false;
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !_showingDialog)
		{
			// This is set before the dialog opens so repeated presses open no second one. The
			// callback clears it whatever the answer.
			_showingDialog = true;
			
			AndroidDialogPlugin.instance.ShowDialog(
				"Do you want to quit Rhino Raid?",
				"Quit",
				"Cancel",
				(shouldQuit) => {
					if (shouldQuit == true)
					{
						Application.Quit();
					}
					
					_showingDialog = false;
				}
			);
		}
	}
}
