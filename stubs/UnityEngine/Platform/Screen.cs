// Stand-in for Unity's Screen and QualitySettings:
// fixed values for a phone held landscape (960 x 640); nothing is shown.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 960;
		static int s_Height = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}

	public static class QualitySettings
	{
		static int s_Level = 3;
		public static string[] names = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
