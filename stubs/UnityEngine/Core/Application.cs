// Stand-in for Unity's Application: the scene table (filled by the player through Host.RegisterScene),
// level loads, platform (Android by default), OpenURL and Quit print.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static string version = "1.0";
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath { get { return System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Host.prefsPath)); } }

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static bool isLoadingLevel { get { return Engine.pendingLoads.Count > 0; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), name, false, false); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, index.ToString(), false, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(Engine.SceneIndex(name), name, true, false); }
		public static void LoadLevelAdditive(int index) { Engine.RequestLoad(index, index.ToString(), true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name), name, false, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, index.ToString(), false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name), name, true, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.RequestLoad(index, index.ToString(), true, true); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quitRequested = true; }
	}
}
