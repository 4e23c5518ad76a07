// Stand-in for the Unity player's side of the engine core: the API the console player and the tests
// use to register scenes and prefabs, wire serialized fields, and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static string prefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool quitRequested;
		public static bool debugBuild;
		public static int exceptionCount;

		// Live objects of the loaded scenes (prefab templates excluded).
		public static GameObject[] AllGameObjects
		{
			get { return Engine.objects.FindAll(go => !go.destroyed).ToArray(); }
		}

		// The builder creates the scene's objects; Awake/OnEnable run after it returns.
		public static void RegisterScene(string name, Action build)
		{
			int i = Engine.SceneIndex(name);
			if (i >= 0) Engine.scenes[i] = new KeyValuePair<string, Action>(name, build);
			else Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// Builds a prefab template (outside every scene, no lifecycle) and registers it for Resources.Load(name).
		public static GameObject BuildPrefab(string name, Func<GameObject> build) { return Engine.BuildPrefab(name, build); }

		// Sets a field (private ones too, searching base classes) by reflection.
		public static void SetField(object target, string field, object value)
		{
			FieldInfo f = null;
			for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f == null) throw new ArgumentException(target.GetType().Name + " has no field '" + field + "'");
			f.SetValue(target, Coerce(value, f.FieldType));
		}

		static object Coerce(object value, Type t)
		{
			if (value == null || t.IsInstanceOfType(value)) return value;
			if (t.IsArray && value is IEnumerable) {
				List<object> items = new List<object>();
				foreach (object o in (IEnumerable)value) items.Add(o);
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(Coerce(items[i], t.GetElementType()), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IEnumerable)value) l.Add(Coerce(o, t.GetGenericArguments()[0]));
				return l;
			}
			if (typeof(Component).IsAssignableFrom(t) && value is GameObject) return ((GameObject)value).GetComponent(t);
			if (t == typeof(GameObject) && value is Component) return ((Component)value).gameObject;
			if (t.IsEnum) return value is string ? Enum.Parse(t, (string)value) : Enum.ToObject(t, value);
			return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void LoadFirstScene(string name)
		{
			int i = Engine.SceneIndex(name);
			if (i < 0) throw new ArgumentException("No scene registered as '" + name + "'");
			Engine.LoadScene(new AsyncOperation { sceneIndex = i });
		}

		public static void Step() { Engine.Step(); }
		public static void RunFrames(int frames) { for (int i = 0; i < frames && !quitRequested; i++) Engine.Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 30.0 - 1e-6)); }

		// Sends OnApplicationPause(paused) to the scripts, as the player does when sent to the background.
		public static void Pause(bool paused) { Engine.SendToBehaviours("OnApplicationPause", paused); }

		// Destroys everything and clears scenes, prefabs, time, input and GUI state (for tests).
		public static void Reset()
		{
			Engine.ResetAll();
			EngineParts.Reset();
			Input.Reset();
			Resources.Forget();
			PlayerPrefs.Forget();
			GUI.pendingTap = null;
			Application.platform = RuntimePlatform.Android;
			Application.isEditor = false;
			Application.backgroundLoadingPriority = ThreadPriority.Normal;
			quitRequested = false;
			exceptionCount = 0;
		}
	}
}
