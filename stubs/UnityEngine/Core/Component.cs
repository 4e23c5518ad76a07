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
		public bool CompareTag(string tag) { return gameObjectField.tag == tag; }

		// Called by the core each frame, before Update, for components on active objects (B overrides).
		internal virtual void EngineFrame(float deltaTime) { }

		static bool Matches(Component c, Type type) { return !c.destroyed && type.IsInstanceOfType(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in gameObjectField.components) if (Matches(c, type)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in gameObjectField.components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in gameObjectField.components) if (Matches(c, type)) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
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
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parentField) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components) if (Matches(c, type)) return c;
			}
			return null;
		}
		static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(gameObjectField, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(gameObjectField, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(gameObjectField, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(gameObjectField, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Broadcast(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { Broadcast(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Broadcast(methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { Upwards(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Upwards(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Upwards(methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Upwards(methodName, value, true, options); }

		void Broadcast(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			foreach (Transform t in transform.AllInHierarchy()) targets.Add(t.gameObject);
			Engine.SendToAll(targets, methodName, value, hasValue, options);
		}
		void Upwards(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parentField) targets.Add(t.gameObject);
			Engine.SendToAll(targets, methodName, value, hasValue, options);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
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
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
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
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Engine.time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(e => e.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(e => e.owner == this && e.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Exists(e => e.owner == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(e => e.owner == this && e.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
