// Stand-in for Unity's Transform: parent/children, local and world position, rotation and scale,
// the usual moves and conversions, and child lookup.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Self exists here; Unity's Space also has World.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.Reparent(this, p);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = parentField != null ? parentField.lossyScale : Vector3.one;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		// Finds a child by name, or by a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (!c.destroyed && c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		internal IEnumerable<Transform> AllInHierarchy()
		{
			yield return this;
			foreach (Transform c in children.ToArray()) foreach (Transform d in c.AllInHierarchy()) yield return d;
		}

		public Vector3 position
		{
			get { return parentField != null ? parentField.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentField != null ? parentField.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentField != null ? parentField.rotation * localRotation : localRotation; }
			set { localRotation = parentField != null ? Quaternion.Inverse(parentField.rotation) * value : value; }
		}
		public Vector3 lossyScale
		{
			get { return parentField != null ? Vector3.Scale(parentField.lossyScale, localScale) : localScale; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentField != null ? parentField.TransformPoint(r) : r;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null) p = parentField.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		/// <summary>
		/// relativeTo is ignored, so every call turns about local axes, which is what Unity does
		/// for Space.Self.
		/// </summary>
		public void Rotate(Vector3 eulerAngles, Space relativeTo) { Rotate(eulerAngles); }
		// Unity 4's obsolete overload: axis through the transform's own position, angle in radians.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
	}
}
