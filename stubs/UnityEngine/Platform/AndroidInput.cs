// Stand-in for Unity's AndroidInput (the Xperia Play secondary touchpad): the stand-in phone has no touchpad.
using System;

namespace UnityEngine
{
	public static class AndroidInput
	{
		public static int secondaryTouchWidth = 966;
		public static int secondaryTouchHeight = 360;

		public static int touchCountSecondary { get { return 0; } }
		public static Touch GetSecondaryTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
	}
}
