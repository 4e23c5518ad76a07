// Stand-in for Unity's LineRenderer: the points are kept; nothing is drawn.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
			m_Positions[index] = position;
		}
		/// <summary>
		/// Width and colours are dropped here, unlike Unity, which keeps them.
		/// </summary>
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}
}
