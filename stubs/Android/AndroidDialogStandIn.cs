// Stand-in for the Java class com.telneno.DialogPlugin.Dialog: ShowTwoOptionDialog prints the dialog
// and answers Response(nextAnswer) on the GameObject "AndroidDialogPlugin" on the next frame.
// nextAnswer is "option1" (the positive button) or "option2" (the default: the negative one).
using UnityEngine;

public class AndroidDialogStandIn
{
	public static string nextAnswer = "option2";

	public static void ShowTwoOptionDialog(string message, string positive, string negative)
	{
		string answer = nextAnswer;
		Debug.Log("Dialog: " + message + " [" + positive + "] [" + negative + "] -> " + (answer == "option1" ? positive : negative));
		StandInMessenger.Send("AndroidDialogPlugin", "Response", answer);
	}
}
