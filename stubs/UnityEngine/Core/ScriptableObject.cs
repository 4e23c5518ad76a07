// Stand-in for Unity's ScriptableObject and TextAsset: data assets (see Resources for how they load).

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		string m_Text;
		internal TextAsset(string name, string text) { this.name = name; m_Text = text; }
		public string text { get { return m_Text; } }
	}
}
