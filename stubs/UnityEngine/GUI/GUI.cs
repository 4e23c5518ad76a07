// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin) and GUIText/GUITexture:
// nothing is drawn. GUI.Button returns true in the frame where GUI.pendingTap (set by the player's `tap` command)
// equals its text; the buttons and labels drawn in the last frame are kept for `show` and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Font : Object
	{
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyle() { }
		// Plain text metrics: 8 pixels per character, 16 per line.
	}

	public class GUISkin : ScriptableObject
	{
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

		static GUISkin s_Skin;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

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
			s_Skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		internal static bool Press(string text)
		{
			s_Buttons.Add(text ?? "");
			return enabled && text != null && pendingTap != null && text == pendingTap;
		}
		internal static void Text(string text) { s_Labels.Add(text ?? ""); }

		public static void Label(Rect position, string text, GUIStyle style) { Text(text); }

		public static bool Button(Rect position, string text) { return Press(text); }
	}

	// Stand-in for Unity's legacy GUIElement/GUIText/GUITexture components: text, texture and colour are kept.
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		[SerializeField] Color m_Color = Color.white;
	}

	public class GUITexture : GUIElement
	{
		[SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	// Stand-in for Unity's Gizmos: editor drawing, a no-op.
}
