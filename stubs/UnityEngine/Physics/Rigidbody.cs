// Stand-in for Unity's Rigidbody, ForceMode, Collision and RaycastHit.
// Plain physics: velocity and forces integrate on each fixed step (Physics.EngineFixedStep); see Physics.cs.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_FreezeRotation;
		[NonSerialized] Vector3 m_Velocity;
		[NonSerialized] internal Vector3 accel;
		[NonSerialized] internal Vector3 deltaV;

		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		/// <summary>
		/// Setting position moves the transform at once; Unity applies a set Rigidbody.position
		/// during the next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: accel += force / m_Mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: deltaV += force / m_Mass; break;
				default: deltaV += force; break;
			}
		}

		// Rotation is not simulated: torque has no effect.
		public void AddTorque(Vector3 torque, ForceMode mode) { }

		public void Sleep() { m_Velocity = Vector3.zero; }

		internal bool Live { get { return this != null && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
