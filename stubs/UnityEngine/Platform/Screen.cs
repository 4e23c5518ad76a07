// Stand-in for Unity's Screen, QualitySettings, SystemInfo, Handheld and the iPhone-era device classes:
// fixed, settable values for a phone held landscape (960 x 640); nothing is shown.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen }

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		static int s_Width = 960;
		static int s_Height = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi = 326f;
		public static bool fullScreen = true;
		public static bool showCursor = true;
		public static bool lockCursor;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;

		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static class QualitySettings
	{
		static int s_Level = 3;
		public static string[] names = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int pixelLightCount = 1;
		public static int antiAliasing;
		public static int vSyncCount;
		public static int masterTextureLimit;
		public static float shadowDistance = 40f;

		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
		public static void IncreaseLevel() { SetQualityLevel(s_Level + 1); }
		public static void DecreaseLevel() { SetQualityLevel(s_Level - 1); }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "StandIn Phone";
		public static string deviceName = "StandIn";
		public static string deviceUniqueIdentifier = "00000000000000000000000000000000";
		public static string operatingSystem = "Android OS (stand-in)";
		public static DeviceType deviceType = DeviceType.Handheld;
		public static int systemMemorySize = 1024;
		public static int graphicsMemorySize = 256;
		public static int processorCount = 2;
		public static string graphicsDeviceName = "StandIn GPU";
		public static bool supportsShadows = true;
		public static bool supportsImageEffects = true;
		public static bool supportsRenderTextures = true;
		public static bool supportsVibration = true;
		public static bool supportsAccelerometer = true;
	}

	public static class Handheld
	{
		public static bool use32BitDisplayBuffer = true;
		public static void Vibrate() { Debug.Log("Handheld: vibrate"); }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static bool PlayFullScreenMovie(string path) { Debug.Log("Handheld: movie " + path); return true; }
	}

	public static class iPhone
	{
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
		public static string vendorIdentifier = "";
		public static void SetNoBackupFlag(string path) { }
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhone.generation; } }
		public static string model { get { return SystemInfo.deviceModel; } }
		public static string name { get { return SystemInfo.deviceName; } }
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { Handheld.Vibrate(); }
		public static bool isApplicationGenuine { get { return true; } }
	}
}
