// Stand-in for Unity's Renderer and MeshRenderer: state only (enabled, materials, visibility); nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// Nothing is culled: an enabled renderer on an active object counts as visible.
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }

		// As in Unity, reading material(s) makes per-renderer copies named "<name> (Instance)" once.
		public Material material
		{
			get { MakeInstances(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { MakeInstances(); return m_Materials; }
			set { m_Materials = value ?? new Material[0]; }
		}

		void MakeInstances()
		{
			if (m_Materials == null) { m_Materials = new Material[0]; return; }
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null && !m_Materials[i].isInstance)
					m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)", isInstance = true };
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
