// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle):
// nothing is drawn. GUI.Button returns true in the frame where GUI.pendingTap (set by the player's `tap` command)
// equals its text; the buttons and labels drawn in the last frame are kept for `show` and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public GUIStyle() { }
		// Plain text metrics: 8 pixels per character, 16 per line.
	}

	public static class GUI
	{
		// The label the player's `tap` command names for this frame; cleared after the frame's OnGUI calls.
		public static string pendingTap;

		// What OnGUI drew in the frame being drawn and in the last complete frame.
		static List<string> s_Buttons = new List<string>();
		static List<string> s_Labels = new List<string>();
		public static List<string> lastFrameButtons = new List<string>();
		public static List<string> lastFrameLabels = new List<string>();

		// Core hook: after each frame's OnGUI pass.
		internal static void EngineEndFrame()
		{
			lastFrameButtons = s_Buttons;
			lastFrameLabels = s_Labels;
			s_Buttons = new List<string>();
			s_Labels = new List<string>();
			pendingTap = null;
		}

		// For Host.Reset.
		internal static void EngineReset()
		{
			EngineEndFrame();
			EngineEndFrame();
		}

		internal static bool Press(string text)
		{
			s_Buttons.Add(text ?? "");
			return text != null && pendingTap != null && text == pendingTap;
		}
		internal static void Text(string text) { s_Labels.Add(text ?? ""); }

		public static void Label(Rect position, string text, GUIStyle style) { Text(text); }

		public static bool Button(Rect position, string text) { return Press(text); }
	}

	// Stand-in for Unity's Gizmos: editor drawing, a no-op.
}
