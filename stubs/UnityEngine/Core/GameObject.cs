// Stand-in for Unity's GameObject: name, tag, layer, active state, components, Find, messages and the
// Unity 4 component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		Transform m_Transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Engine.prefabBuilding > 0;
			if (!isPrefab) Engine.objects.Add(this);
			m_Transform = new Transform();
			AttachComponent(m_Transform);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfField && (m_Transform.parentField == null || m_Transform.parentField.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { Engine.ChangeActive(this, false, value); }
		public void SetActiveRecursively(bool state) { Engine.ChangeActive(this, true, state); }

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal void AttachComponent(Component c)
		{
			c.gameObjectField = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isPrefab) Engine.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Wake((MonoBehaviour)c);
			return c;
		}
		public Component AddComponent(string className) { Type t = Engine.FindType(className); return t == null ? null : AddComponent(t); }

		public T GetComponent<T>() { return m_Transform.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_Transform.GetComponent(type); }
		public Component GetComponent(string type) { return m_Transform.GetComponent(type); }
		public T[] GetComponents<T>() { return m_Transform.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_Transform.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_Transform.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return m_Transform.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_Transform.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return m_Transform.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_Transform.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_Transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { m_Transform.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { m_Transform.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_Transform.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_Transform.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName) { m_Transform.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_Transform.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_Transform.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_Transform.SendMessageUpwards(methodName, options); }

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

		// Active objects of the loaded scenes; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.objects.ToArray()) {
					if (go.destroyed || go.transform.parentField != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}
	}
}
