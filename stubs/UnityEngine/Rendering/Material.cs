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

		public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

		public void SetFloat(string prop, float v) { props[prop] = v; }
		public void SetVector(string prop, Vector4 v) { props[prop] = v; }
		public Vector4 GetVector(string prop) { object o; return props.TryGetValue(prop, out o) && o is Vector4 ? (Vector4)o : Vector4.zero; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		public static int globalMaximumLOD = int.MaxValue;

		// Shaders are placeholders found by name.

		public static void SetGlobalColor(string prop, Color c) { s_Globals[prop] = c; }
	}
}
