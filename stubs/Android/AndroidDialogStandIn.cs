// Stand-in for the Java class com.telneno.DialogPlugin.Dialog: ShowTwoOptionDialog opens a dialog (an
// OnGUI window with the message and the two buttons) that stays until the user taps one of its buttons
// (the player's `tap` with the button's label). It then closes and answers at once Response("option1") for
// the positive button or Response("option2") for the negative one on the GameObject "AndroidDialogPlugin".
using UnityEngine;

public class AndroidDialogStandIn
{
	public static void ShowTwoOptionDialog(string message, string positive, string negative)
	{
		GameObject go = new GameObject("Android Dialog");
		Object.DontDestroyOnLoad(go);
		AndroidDialogWindow window = go.AddComponent<AndroidDialogWindow>();
		window.message = message;
		window.positive = positive;
		window.negative = negative;
	}
}

public class AndroidDialogWindow : MonoBehaviour
{
	public string message;
	public string positive;
	public string negative;

	private void OnGUI()
	{
		GUI.Label(new Rect(0f, 0f, Screen.width, 40f), message, null);
		if (GUI.Button(new Rect(0f, 40f, Screen.width / 2f, 40f), positive))
			Answer("option1");
		else if (GUI.Button(new Rect(Screen.width / 2f, 40f, Screen.width / 2f, 40f), negative))
			Answer("option2");
	}

	private void Answer(string answer)
	{
		Debug.Log("Dialog: " + message + " -> " + (answer == "option1" ? positive : negative));
		Destroy(gameObject);
		GameObject plugin = GameObject.Find("AndroidDialogPlugin");
		if (plugin != null)
			plugin.SendMessage("Response", answer);
	}
}
