// Stand-in for Unity's Material and Shader: named property tables (colours, textures, floats); nothing is shaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		[SerializeField] Shader m_Shader;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Texture m_MainTexture;
		[SerializeField] Vector2 m_MainTextureOffset;
		[SerializeField] Vector2 m_MainTextureScale = Vector2.one;
		[SerializeField] int m_RenderQueue = 2000;
		[NonSerialized] Dictionary<string, object> m_Props;
		[NonSerialized] internal bool isInstance;

		public Material() { }
		public Material(Shader shader) { m_Shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			m_Shader = source.m_Shader;
			m_Color = source.m_Color;
			m_MainTexture = source.m_MainTexture;
			m_MainTextureOffset = source.m_MainTextureOffset;
			m_MainTextureScale = source.m_MainTextureScale;
			m_RenderQueue = source.m_RenderQueue;
			if (source.m_Props != null) m_Props = new Dictionary<string, object>(source.m_Props);
		}

		Dictionary<string, object> props { get { if (m_Props == null) m_Props = new Dictionary<string, object>(); return m_Props; } }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
		public Vector2 mainTextureOffset { get { return m_MainTextureOffset; } set { m_MainTextureOffset = value; } }
		public Vector2 mainTextureScale { get { return m_MainTextureScale; } set { m_MainTextureScale = value; } }
		public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }

		public bool HasProperty(string prop) { return prop == "_Color" || prop == "_MainTex" || props.ContainsKey(prop); }

		public void SetColor(string prop, Color c) { if (prop == "_Color") m_Color = c; else props[prop] = c; }
		public Color GetColor(string prop) { if (prop == "_Color") return m_Color; object o; return props.TryGetValue(prop, out o) && o is Color ? (Color)o : Color.clear; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") m_MainTexture = t; else props[prop] = t; }
		public Texture GetTexture(string prop) { if (prop == "_MainTex") return m_MainTexture; object o; return props.TryGetValue(prop, out o) ? o as Texture : null; }
		public void SetFloat(string prop, float v) { props[prop] = v; }
		public float GetFloat(string prop) { object o; return props.TryGetValue(prop, out o) && o is float ? (float)o : 0f; }
		public void SetVector(string prop, Vector4 v) { props[prop] = v; }
		public Vector4 GetVector(string prop) { object o; return props.TryGetValue(prop, out o) && o is Vector4 ? (Vector4)o : Vector4.zero; }
		public void SetTextureOffset(string prop, Vector2 v) { if (prop == "_MainTex") m_MainTextureOffset = v; else props[prop + "_ST_Offset"] = v; }
		public void SetTextureScale(string prop, Vector2 v) { if (prop == "_MainTex") m_MainTextureScale = v; else props[prop + "_ST_Scale"] = v; }
		public void CopyPropertiesFromMaterial(Material m) { m_Color = m.m_Color; m_MainTexture = m.m_MainTexture; if (m.m_Props != null) m_Props = new Dictionary<string, object>(m.m_Props); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		public static int globalMaximumLOD = int.MaxValue;
		[SerializeField] int m_MaximumLOD = int.MaxValue;
		public int maximumLOD { get { return m_MaximumLOD; } set { m_MaximumLOD = value; } }
		public bool isSupported { get { return true; } }

		// Shaders are placeholders found by name.
		public static Shader Find(string name) { return new Shader { name = name }; }

		public static void SetGlobalColor(string prop, Color c) { s_Globals[prop] = c; }
		public static void SetGlobalFloat(string prop, float f) { s_Globals[prop] = f; }
		public static void SetGlobalVector(string prop, Vector4 v) { s_Globals[prop] = v; }
		public static void SetGlobalTexture(string prop, Texture t) { s_Globals[prop] = t; }
		public static object GetGlobal(string prop) { object o; return s_Globals.TryGetValue(prop, out o) ? o : null; }
	}
}
