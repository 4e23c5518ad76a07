/*
 * Button handlers that log and then either open external web pages in the system browser or hand
 * off to SocialNetworkManager for achievement and leaderboard screens.
 */
using UnityEngine;

public class ExternalSiteFunctions : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenWWF ()
	{
		DebugUtils.Log("Open WWF");
		// Application.OpenURL hands the page to the system browser outside the app.
		Application.OpenURL("http://www.wwf.org/");
	}

	public void OpenFacebook ()
	{
		DebugUtils.Log("Open Facebook");
		Application.OpenURL("http://www.facebook.com");
	}

	public void OpenTwitter ()
	{
		DebugUtils.Log("Open Twitter");
		Application.OpenURL("http://www.twitter.com");
	}
	
	public void OpenGameCenter ()
	{
		DebugUtils.Log("Open game center - Achievements");
		SocialNetworkManager.instance.OpenAchievements();
	}

	public void OpenLeaderboard ()
	{
		DebugUtils.Log("Open game center - Leaderboard");
		SocialNetworkManager.instance.OpenLeaderboard();
	}
}
