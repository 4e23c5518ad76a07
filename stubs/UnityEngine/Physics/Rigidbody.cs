// Stand-in for Unity's Rigidbody, ForceMode, Collision, ContactPoint and RaycastHit.
// Plain physics: velocity and forces integrate on each fixed step (Physics.EngineFixedStep); see Physics.cs.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] bool m_DetectCollisions = true;
		[SerializeField] RigidbodyConstraints m_Constraints;
		[NonSerialized] Vector3 m_Velocity;
		[NonSerialized] Vector3 m_AngularVelocity;
		[NonSerialized] internal Vector3 accel;
		[NonSerialized] internal Vector3 deltaV;
		[NonSerialized] internal Vector3 angularDeltaV;
		[NonSerialized] bool m_Sleeping;

		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public bool freezeRotation
		{
			get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { if (value) m_Constraints |= RigidbodyConstraints.FreezeRotation; else m_Constraints &= ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_Sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: accel += force / m_Mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: deltaV += force / m_Mass; break;
				default: deltaV += force; break;
			}
		}

		// Torque is treated as an angular acceleration (unit inertia).
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: angularDeltaV += torque / m_Mass * dt; break;
				case ForceMode.Acceleration: angularDeltaV += torque * dt; break;
				case ForceMode.Impulse: angularDeltaV += torque / m_Mass; break;
				default: angularDeltaV += torque; break;
			}
		}

		public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }

		internal bool Live { get { return this != null && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
