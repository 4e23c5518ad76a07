// Stand-in for Unity's ScriptableObject and TextAsset: data assets (see Resources for how they load).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Engine.CallAwake(so);
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string className) { Type t = Engine.FindType(className); return t == null ? null : CreateInstance(t); }
	}

	public class TextAsset : Object
	{
		string m_Text;
		public TextAsset() { m_Text = ""; }
		internal TextAsset(string name, string text) { this.name = name; m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}
}
