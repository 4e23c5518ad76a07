// Stand-in for Unity's engine core Object: Unity's null (a destroyed object equals null), names, ids,
// Destroy at the end of the frame, DontDestroyOnLoad, Instantiate (deep copy) and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id;
		string m_Name = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? (c.gameObject != null ? c.gameObject.name : "") : m_Name; }
			set { Component c = this as Component; if (c != null) { if (c.gameObject != null) c.gameObject.name = value; } else m_Name = value; }
		}

		public int GetInstanceID() { if (m_Id == 0) m_Id = ++s_NextId; return m_Id; }
		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.m_Id = 0; o.destroyed = false; return o; }
	}

	// Deep copy for Instantiate: a GameObject hierarchy with its components' serialized fields
	// (public + [SerializeField], not [NonSerialized]); references into the copied hierarchy are remapped.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null) {
				Object copy;
				if (original is ScriptableObject) {
					copy = (Object)Activator.CreateInstance(original.GetType(), true);
					Dictionary<object, object> m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
					m[original] = copy;
					CopyFields(original, copy, m);
				}
				else copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			root = CreateCopies(srcGo, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = srcGo.name + "(Clone)";
			root.transform.position = position ?? srcGo.transform.position;
			root.transform.rotation = rotation ?? srcGo.transform.rotation;
			if (!root.isPrefab) Engine.WakeHierarchy(root);
			return (Object)map[original];
		}

		static GameObject CreateCopies(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfField = src.activeSelfField;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			if (parent != null) { t.parentField = parent; parent.children.Add(t); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(nc);
				map[c] = nc;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)nc).enabledField = b.enabledField;
			}
			foreach (Transform child in st.children.ToArray()) CreateCopies(child.gameObject, t, map);
			return go;
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerializedField(f)) yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map));
		}

		static bool IsPlainSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			if (!t.IsValueType) { object done; if (map.TryGetValue(v, out done)) return done; }
			if (t.IsArray) {
				Array a = (Array)v;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CloneValue(e, map));
				return nl;
			}
			if (IsPlainSerializable(t)) {
				object n = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				if (!t.IsValueType) map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(n, CloneValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
