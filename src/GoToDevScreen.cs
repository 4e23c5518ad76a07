using UnityEngine;

public class GoToDevScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void GoToDevScene ()
	{		
		// Loads the scene by its name, so a scene called "MainMenu" must be in the build.
		LoadController.instance.LoadLevel("MainMenu", LoadController.ScreenType.Informative);
	}

}
