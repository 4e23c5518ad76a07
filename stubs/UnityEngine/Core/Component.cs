// Stand-in for Unity's engine core Component, Behaviour and MonoBehaviour: component lookup, messages,
// shortcuts, enabled, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField != null ? gameObjectField.transform : null; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		// Called by the core each frame, before Update, for components on active objects (B overrides).
		internal virtual void EngineFrame(float deltaTime) { }

		static bool Matches(Component c, Type type) { return !c.destroyed && type.IsInstanceOfType(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in gameObjectField.components) if (Matches(c, type)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(transform, type, includeInactive, r);
			return r.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> r)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (Matches(c, type)) r.Add(c);
			foreach (Transform child in t.children.ToArray()) Collect(child, type, includeInactive, r);
		}
		static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(gameObjectField, methodName, value, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !mb.awoken || destroyed || !gameObject.activeInHierarchy) return;
				if (value) Engine.Enable(mb); else Engine.Disable(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledState, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = Engine.Call(this, m, args) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}
	}
}
