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
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Wake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return m_Transform.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_Transform.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_Transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(false); }
		public Component[] GetComponentsInChildren(Type type) { return m_Transform.GetComponentsInChildren(type, false); }

		// Messages and shortcuts go through the transform, as a component of this object.
		public void SendMessage(string methodName, object value) { m_Transform.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_Transform.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_Transform.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return m_Transform.renderer; } }
		public Rigidbody rigidbody { get { return m_Transform.rigidbody; } }
		public Collider collider { get { return m_Transform.collider; } }
		public Animation animation { get { return m_Transform.animation; } }
		public Camera camera { get { return m_Transform.camera; } }

		// Active objects of the loaded scenes.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
