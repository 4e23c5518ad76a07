// Stand-in for Unity's AndroidInput (the Xperia Play secondary touchpad): the stand-in phone has no touchpad,
// unless a test or the player fills `secondaryTouches`.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidInput
	{
		public static bool secondaryTouchEnabled;
		public static int secondaryTouchWidth = 966;
		public static int secondaryTouchHeight = 360;
		public static readonly List<Touch> secondaryTouches = new List<Touch>();

		public static int touchCountSecondary { get { return secondaryTouchEnabled ? secondaryTouches.Count : 0; } }
		public static Touch GetSecondaryTouch(int index) { return secondaryTouches[index]; }
	}
}
