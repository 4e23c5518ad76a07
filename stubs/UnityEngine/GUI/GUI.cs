// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState, GUIContent, GUISkin, GUIUtility):
// nothing is drawn. GUI.Button returns true in the frame where GUI.pendingTap (set by the player's `tap` command)
// equals its text; the buttons and labels drawn in the last frame are kept for `show` and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextClipping { Overflow, Clip }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object
	{
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset border = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth;
		public bool stretchHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
			padding = other.padding; margin = other.margin; border = other.border; font = other.font; fontSize = other.fontSize;
			fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			clipping = other.clipping; imagePosition = other.imagePosition; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
		// Plain text metrics: 8 pixels per character, 16 per line.
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content != null && content.text != null ? content.text.Length : 0) * 8f + padding.horizontal, 16f + padding.vertical); }
		public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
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
		public static GUISkin skin { get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; } set { s_Skin = value; } }
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = "";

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

		public static void Label(Rect position, string text) { Text(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Text(text); }
		public static void Label(Rect position, GUIContent content) { Text(content != null ? content.text : ""); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Text(content != null ? content.text : ""); }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
		public static void Box(Rect position, string text) { Text(text); }
		public static void Box(Rect position, string text, GUIStyle style) { Text(text); }
		public static void Box(Rect position, GUIContent content) { Text(content != null ? content.text : ""); }
		public static void Box(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static bool Button(Rect position, string text) { return Press(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Press(text); }
		public static bool Button(Rect position, GUIContent content) { return Press(content != null ? content.text : null); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Press(content != null ? content.text : null); }
		public static bool Button(Rect position, Texture image) { return Press(image != null ? image.name : null); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Press(image != null ? image.name : null); }
		public static bool RepeatButton(Rect position, string text) { return Press(text); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Press(text); }

		public static bool Toggle(Rect position, bool value, string text) { return Press(text) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Press(text) ? !value : value; }
		public static string TextField(Rect position, string text) { Text(text); return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { Text(text); return text; }
		public static string TextArea(Rect position, string text) { Text(text); return text; }

		public static void BeginGroup(Rect position) { }
		public static void BeginGroup(Rect position, GUIStyle style) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Text(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Text(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Text(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Press(content != null ? content.text : null); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Press(image != null ? image.name : null); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Press(text) ? !value : value; }
		public static string TextField(string text, params GUILayoutOption[] options) { GUI.Text(text); return text; }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GUIUtility
	{
		public static int hotControl;
		public static int keyboardControl;
		public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	// Stand-in for Unity's legacy GUIElement/GUIText/GUITexture components: text, texture and colour are kept.
	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return false; }
	}

	public class GUIText : GUIElement
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Material m_Material;
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Vector2 m_PixelOffset;
		[SerializeField] TextAnchor m_Anchor;
		[SerializeField] TextAlignment m_Alignment;
		public string text { get { return m_Text; } set { m_Text = value; } }
		public Material material { get { return m_Material; } set { m_Material = value; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Vector2 pixelOffset { get { return m_PixelOffset; } set { m_PixelOffset = value; } }
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public TextAlignment alignment { get { return m_Alignment; } set { m_Alignment = value; } }
	}

	public enum TextAlignment { Left, Center, Right }

	public class GUITexture : GUIElement
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		[SerializeField] Rect m_PixelInset;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }
	}

	// Stand-in for Unity's Gizmos: editor drawing, a no-op.
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
