// Stand-in for Unity's Application: the scene table (filled by the player through Host.RegisterScene),
// level loads, platform (Android by default), OpenURL and Quit print.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public enum ThreadPriority { Low = 0, Normal = 2, High = 4 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(name, true, true); }

		/// <summary>
		/// Here OpenURL only prints the URL, and Quit only prints and sets Host.quitRequested;
		/// Unity opens the URL and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quitRequested = true; }
	}
}
