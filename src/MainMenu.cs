using UnityEngine;

// PUT THIS SCRIPT INTO THE MAIN MENU
public class MainMenu : MonoBehaviour 
{

	// draw the GUI for all the levels, with vertical padding
void OnGUI()
{
	// if we're loading do not draw
	if(LoadController.instance.isLoading)
	return;
	
	// Each button is 350 by 80. They are laid out in two columns that meet at the screen centre.
	Vector2 buttonSize = new Vector2(350, 80);
	
	int levelCount = 0;
	foreach(var world in LevelSettings.instance.worlds)
	levelCount += world.levels.Length;
	
	float leftPos = Screen.width*0.5f - buttonSize.x;
	// Centres one column that holds half the levels. For example, 8 levels at 80 pixels gives
	// centre minus 160, a 320-pixel column.
	float topPos  = Screen.height*0.5f - buttonSize.y*levelCount*0.25f;
	
	// Store the top position so that we can reset once we jump to
	// the next column
	float ogTopPos = topPos;
	
	int count = 0;
	
	
	// Place all the levels in the world in order left-to-right, top-to-bottom
	for (int i = 0; i < LevelSettings.instance.worlds.Length; i++) 
	{
	for (int j = 0; j < LevelSettings.instance.worlds[i].levels.Length; j++)
	{
		// The label reads "[world-level] title - scene".
		string levelString = "[" + i + "-" + j + "] " +  LevelSettings.instance.worlds[i].levels[j].title + " - " + LevelSettings.instance.worlds[i].levels[j].scene;
		
		// Load the selected level
		if (GUI.Button(new Rect(leftPos, topPos, buttonSize.x, buttonSize.y), levelString))
		{
			// Set the session controller's selected level index 
			// so we don't have to dumbly go through all the levels
			SessionController.instance.SetCurrentLevel(i, j);
			
			// Load from the LoadController by reading off what scene name is selected
			LoadController.instance.LoadLevel(SessionController.instance.currentLevel.scene, LoadController.ScreenType.Informative);
		}
		
		// Shift the button down by the button height for the next button
		topPos += buttonSize.y;
		
		count++;
		
		// Reset the top position and shift to the right a column
		// once we're halfway down
		if (count == levelCount/2)
		{
			topPos = ogTopPos;
			leftPos += buttonSize.x;
		}
	}
	}
}
}
