// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer: state only (enabled, materials, visibility); nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		[SerializeField] bool m_CastShadows = true;
		[SerializeField] bool m_ReceiveShadows = true;
		[SerializeField] int m_SortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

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

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_SharedMesh;
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
	}
}
