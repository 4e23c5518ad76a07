// Stand-in for Unity's Collider family (BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, CharacterController):
// plain physics treats every collider as its world-space bounds box (the local shape's box through the transform).
using System;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		[SerializeField] PhysicMaterial m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public PhysicMaterial material { get { return m_Material; } set { m_Material = value; } }
		public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; } }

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

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return Live && Physics.RayBox(this, bounds, ray, distance, out hitInfo);
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Bounds LocalBox { get { return new Bounds(m_Center, m_Size); } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		internal override Bounds LocalBox { get { return new Bounds(m_Center, Vector3.one * (m_Radius * 2f)); } }
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		[SerializeField] int m_Direction = 1;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }
		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = Vector3.one * (m_Radius * 2f);
				size[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
				return new Bounds(m_Center, size);
			}
		}
	}

	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_SharedMesh;
		[SerializeField] bool m_Convex;
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		public bool convex { get { return m_Convex; } set { m_Convex = value; } }
		internal override Bounds LocalBox { get { return m_SharedMesh != null ? m_SharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}

	public class CharacterController : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		internal override Bounds LocalBox { get { return new Bounds(m_Center, new Vector3(m_Radius * 2f, Mathf.Max(m_Height, m_Radius * 2f), m_Radius * 2f)); } }
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
