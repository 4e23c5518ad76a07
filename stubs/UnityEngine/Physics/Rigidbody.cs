// Stand-in for Unity's Rigidbody, ForceMode, Collision, ContactPoint and RaycastHit.
// Plain physics: velocity and forces integrate on each fixed step (Physics.EngineFixedStep); see Physics.cs.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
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
		[SerializeField] RigidbodyInterpolation m_Interpolation;
		[SerializeField] CollisionDetectionMode m_CollisionDetectionMode;
		[NonSerialized] Vector3 m_Velocity;
		[NonSerialized] Vector3 m_AngularVelocity;
		[NonSerialized] internal Vector3 accel;
		[NonSerialized] internal Vector3 deltaV;
		[NonSerialized] internal Vector3 angularDeltaV;
		[NonSerialized] bool m_Sleeping;

		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(1E-07f, value); } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public RigidbodyInterpolation interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
		public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }
		public bool freezeRotation
		{
			get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { if (value) m_Constraints |= RigidbodyConstraints.FreezeRotation; else m_Constraints &= ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 centerOfMass { get; set; }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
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
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius)
		{
			Vector3 d = position - explosionPosition;
			if (radius > 0f && d.magnitude > radius) return;
			AddForce(d.normalized * force, ForceMode.Impulse);
		}

		// Torque is treated as an angular acceleration (unit inertia).
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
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
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque, ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return m_Velocity; }

		internal bool Live { get { return this != null && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Vector2 textureCoord;
		public Vector3 barycentricCoordinate;
		public int triangleIndex;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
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
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Vector3 impactForceSum { get { return relativeVelocity; } }
	}
}
