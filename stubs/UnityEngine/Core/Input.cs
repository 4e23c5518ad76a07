// Stand-in for Unity's Input (with KeyCode, Touch and TouchPhase): keys, touches and the mouse as fed
// by the player for the coming frame (PressKey, AddTouch, SetMouse); axes are 0 unless fed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick2Button0 = 370, Joystick3Button0 = 390, Joystick4Button0 = 410
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static List<KeyCode> s_PendingPress = new List<KeyCode>();
		static List<Touch> s_PendingTouches = new List<Touch>();
		static Touch[] s_Touches = new Touch[0];
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Vector3 s_Mouse;
		static bool s_MouseDown, s_MouseWasDown, s_PendingMouseDown;

		// ---- feeding (player and tests) ----
		public static void PressKey(KeyCode key) { s_PendingPress.Add(key); }
		public static void AddTouch(Vector2 position, TouchPhase phase)
		{
			s_PendingTouches.Add(new Touch { fingerId = 0, position = position, phase = phase, tapCount = 1, deltaTime = (float)Engine.FrameSeconds });
		}
		public static void SetMouse(Vector2 position, bool down) { s_Mouse = new Vector3(position.x, position.y, 0f); s_PendingMouseDown = down; }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingPress.Clear(); s_PendingTouches.Clear(); s_Axes.Clear();
			s_Touches = new Touch[0]; joystickNames = new string[0]; s_Mouse = Vector3.zero; s_MouseDown = s_MouseWasDown = s_PendingMouseDown = false;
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
			s_MouseWasDown = s_MouseDown;
			s_MouseDown = s_PendingMouseDown;
		}

		static KeyCode Parse(string name)
		{
			switch (name.ToLowerInvariant()) {
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": case "return": return KeyCode.Return;
			}
			KeyCode k;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static string[] joystickNames = new string[0]; // feeding: the pads attached
		public static string[] GetJoystickNames() { return joystickNames; }
		public static bool anyKey { get { return s_Held.Count > 0 || s_MouseDown; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || GetMouseButtonDown(0); } }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown && !s_MouseWasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_MouseDown && s_MouseWasDown; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}
}
