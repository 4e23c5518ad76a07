// Stand-in wiring for the Java classes the game names: registers their C# stand-ins with the engine's
// AndroidJavaRegistry (the player calls RegisterAll at start).
using UnityEngine;

public static class AndroidStandIns
{
	public static void RegisterAll()
	{
		AndroidJavaRegistry.Register("com.meltedor.samsungiap.SamsungiapActivity", () => SamsungiapActivityStandIn.instance());
		AndroidJavaRegistry.Register("com.telneno.DialogPlugin.Dialog", () => new AndroidDialogStandIn());
	}
}
