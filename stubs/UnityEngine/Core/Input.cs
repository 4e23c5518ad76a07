// Stand-in for Unity's Input (with KeyCode, Touch and TouchPhase): keys and touches as fed by the
// player for the coming frame (PressKey, AddTouch); the mouse is never down; axes are 0 unless fed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		JoystickButton0 = 330, JoystickButton19 = 349,
		Joystick1Button0 = 350, Joystick2Button0 = 370, Joystick3Button0 = 390, Joystick4Button0 = 410
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static List<KeyCode> s_PendingPress = new List<KeyCode>();
		static List<Touch> s_PendingTouches = new List<Touch>();
		static Touch[] s_Touches = new Touch[0];
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		// ---- feeding (player and tests) ----
		public static void PressKey(KeyCode key) { s_PendingPress.Add(key); }
		public static void AddTouch(Vector2 position, TouchPhase phase)
		{
			s_PendingTouches.Add(new Touch { position = position, phase = phase });
		}
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingPress.Clear(); s_PendingTouches.Clear(); s_Axes.Clear();
			s_Touches = new Touch[0]; joystickNames = new string[0];
		}

		// Called at the start of each frame: pressed keys are down this frame and released the next.
		internal static void EngineUpdate()
		{
			s_Up.Clear();
			s_Down.Clear();
			foreach (KeyCode k in s_Held) s_Up.Add(k);
			s_Held.Clear();
			foreach (KeyCode k in s_PendingPress) { s_Held.Add(k); s_Down.Add(k); s_Up.Remove(k); }
			s_PendingPress.Clear();
			s_Touches = s_PendingTouches.ToArray();
			s_PendingTouches.Clear();
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static string[] joystickNames = new string[0]; // feeding: the pads attached
		public static string[] GetJoystickNames() { return joystickNames; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static bool GetMouseButton(int button) { return false; }
	}
}
