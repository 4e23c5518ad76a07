// Stand-in for Unity's Mesh and MeshFilter: vertex/triangle arrays and bounds (used for mesh colliders' boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		[SerializeField] Vector3[] m_Vertices = new Vector3[0];
		[SerializeField] Vector3[] m_Normals = new Vector3[0];
		[SerializeField] Vector2[] m_UV = new Vector2[0];
		[SerializeField] List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		[SerializeField] Bounds m_Bounds;

		/// <summary>
		/// Assigning vertices refits the bounds here and assigning triangles does not, the other
		/// way round from Unity, which refits them when triangles are assigned.
		/// </summary>
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value ?? new Vector3[0]; RecalculateBounds(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value ?? new Vector3[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value ?? new Vector2[0]; } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value >= 1 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
		}

		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] t in m_SubMeshes) all.AddRange(t); return all.ToArray(); }
			set { m_SubMeshes = new List<int[]> { value ?? new int[0] }; }
		}

		public void SetTriangles(int[] tris, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); m_SubMeshes[submesh] = tris ?? new int[0]; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}
		/// <summary>
		/// Leaves the arrays untouched; Unity reorders the vertex and triangle data for rendering.
		/// </summary>
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}
}
