// Stand-in for Unity's Projector: settings only; nothing is projected.
using System;

namespace UnityEngine
{
	public class Projector : Behaviour
	{
		[SerializeField] int m_IgnoreLayers;
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 10f;

		public int ignoreLayers { get { return m_IgnoreLayers; } set { m_IgnoreLayers = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
	}
}
