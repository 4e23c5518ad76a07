// Stand-in for Unity's LineRenderer and TrailRenderer: the points, widths and colours are kept; nothing is drawn.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		[SerializeField] float m_StartWidth = 1f;
		[SerializeField] float m_EndWidth = 1f;
		[SerializeField] Color m_StartColor = Color.white;
		[SerializeField] Color m_EndColor = Color.white;
		[SerializeField] bool m_UseWorldSpace = true;

		public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
		public int vertexCount { get { return m_Positions.Length; } }
		public float startWidth { get { return m_StartWidth; } }
		public float endWidth { get { return m_EndWidth; } }
		public Color startColor { get { return m_StartColor; } }
		public Color endColor { get { return m_EndColor; } }

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
	}

	public class TrailRenderer : Renderer
	{
		[SerializeField] float m_Time = 5f;
		[SerializeField] float m_StartWidth = 1f;
		[SerializeField] float m_EndWidth = 1f;
		[SerializeField] bool m_Autodestruct;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
	}
}
