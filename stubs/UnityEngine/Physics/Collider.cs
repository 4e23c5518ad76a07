// Stand-in for Unity's Collider family (BoxCollider, MeshCollider):
// plain physics treats every collider as its world-space bounds box (the local shape's box through the transform).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The Rigidbody on this object or the nearest parent holding one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// The shape's box in local space; subclasses say what it is.
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Vector3 c = local.center, e = local.extents;
				Bounds world = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return world;
			}
		}

		// Takes part in physics: enabled, alive, on an active object.
		internal bool Live { get { return this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Bounds LocalBox { get { return new Bounds(m_Center, m_Size); } }
	}

	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_SharedMesh;
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		internal override Bounds LocalBox { get { return m_SharedMesh != null ? m_SharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}
}
