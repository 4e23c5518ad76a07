// Stand-in for Unity's engine core runtime: the object tables, the lifecycle calls (found by
// reflection), messages, coroutines, Invoke, destruction, scene loads and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Every frame advances real time by exactly this step, and game time by this step times
		/// timeScale; Unity measures the real time each frame took.
		/// </summary>
		internal const double FrameSeconds = 1.0 / 30.0;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static int building, prefabBuilding;

		internal static double time, fixedTime, realtime, levelLoadTime;
		internal static float deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
		internal static int frameCount;
		internal static bool inFixed, inFrame;
		internal static string loadedLevelName = "";

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

		internal static void ResetAll()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentField == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); scenes.Clear(); prefabs.Clear(); pendingLoads.Clear();
			building = prefabBuilding = 0;
			time = fixedTime = realtime = levelLoadTime = 0; deltaTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f;
			frameCount = 0; inFixed = inFrame = false;
			loadedLevelName = "";
		}

		// ---- reflection helpers ----
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// A method by name on the script's class or its bases (private too), taking at most one argument.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> table;
			if (!s_Methods.TryGetValue(type, out table)) s_Methods[type] = table = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (table.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1) continue;
					if (m == null || mi.GetParameters().Length < m.GetParameters().Length) m = mi;
				}
			}
			table[name] = m;
			return m;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		static object CallLifecycle(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			int n = m.GetParameters().Length;
			return Call(b, m, n == 0 ? null : new object[] { args.Length > 0 ? args[0] : null });
		}

		// ---- lifecycle ----
		internal static void CallAwake(ScriptableObject so)
		{
			foreach (string name in new string[] { "Awake", "OnEnable" }) {
				MethodInfo m = FindMethod(so.GetType(), name);
				if (m != null && m.GetParameters().Length == 0) Call(so, m, null);
			}
		}

		internal static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObjectField != null && !b.gameObjectField.isPrefab && b.gameObjectField.activeInHierarchy; }

		internal static void Wake(MonoBehaviour b)
		{
			if (building > 0 || !Live(b)) return;
			if (!b.awoken) {
				b.awoken = true;
				FillSerialized(b, 0);
				CallLifecycle(b, "Awake");
			}
			if (b.enabledField && Live(b)) Enable(b);
		}

		// As Unity's serializer does, a serialized array, list, string or [Serializable] class is never null.
		static void FillSerialized(object target, int depth)
		{
			foreach (FieldInfo f in Cloner.SerializedFields(target.GetType())) {
				if (f.GetValue(target) != null || depth > 6) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object value = Activator.CreateInstance(t);
					f.SetValue(target, value);
					FillSerialized(value, depth + 1);
				}
			}
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (b.enabledState) return;
			b.enabledState = true;
			CallLifecycle(b, "OnEnable");
			if (!b.started && !startQueue.Contains(b)) startQueue.Add(b);
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.enabledState) return;
			b.enabledState = false;
			CallLifecycle(b, "OnDisable");
		}

		internal static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Wake(mb);
			}
		}

		internal static void WakeHierarchy(GameObject root)
		{
			if (building > 0) return;
			foreach (Transform t in root.transform.AllInHierarchy()) if (t.gameObject.activeInHierarchy) WakeObject(t.gameObject);
		}

		static void SleepObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Disable(mb);
			}
			StopObjectCoroutines(go);
		}

		// Applies an active-state change (or a reparent) and sends OnEnable/OnDisable to the objects whose activeInHierarchy changed.
		internal static void ChangeActive(GameObject go, bool recursive, bool value)
		{
			List<GameObject> before = ActiveList(go);
			if (recursive) foreach (Transform t in go.transform.AllInHierarchy()) t.gameObject.activeSelfField = value;
			else go.activeSelfField = value;
			AfterChange(go, before);
		}

		internal static void Reparent(Transform t, Transform p)
		{
			List<GameObject> before = ActiveList(t.gameObject);
			if (t.parentField != null) t.parentField.children.Remove(t);
			t.parentField = p;
			if (p != null) p.children.Add(t);
			AfterChange(t.gameObject, before);
		}

		static List<GameObject> ActiveList(GameObject go)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (Transform t in go.transform.AllInHierarchy()) r.Add(t.gameObject.activeInHierarchy ? t.gameObject : null);
			return r;
		}

		static void AfterChange(GameObject go, List<GameObject> before)
		{
			if (go.isPrefab || go.destroyed) return;
			int i = 0;
			List<GameObject> woke = new List<GameObject>(), slept = new List<GameObject>();
			foreach (Transform t in go.transform.AllInHierarchy()) {
				bool was = i < before.Count && before[i] == t.gameObject;
				i++;
				bool now = t.gameObject.activeInHierarchy;
				if (now && !was) woke.Add(t.gameObject);
				else if (was && !now) slept.Add(t.gameObject);
			}
			foreach (GameObject s in slept) SleepObject(s);
			if (building == 0) foreach (GameObject w in woke) if (w.activeInHierarchy) WakeObject(w);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0) {
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour b in batch) {
					if (b.started || !b.enabledState || !Live(b)) continue;
					b.started = true;
					IEnumerator e = CallLifecycle(b, "Start") as IEnumerator;
					if (e != null) StartCoroutine(b, e, "Start");
				}
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.started || !b.enabledState || !Live(b)) continue;
				CallLifecycle(b, name);
			}
		}

		internal static void SendToBehaviours(string name, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awoken && Live(b)) CallLifecycle(b, name, args);
		}

		// ---- messages ----
		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (!Object.IsNull(go) && go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = FindMethod(mb.GetType(), methodName);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1) {
						object v = value;
						Type pt = ps[0].ParameterType;
						if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
						else if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) && !pt.IsEnum) v = Convert.ChangeType(v, pt);
						args = new object[] { v };
					}
					Call(mb, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (Object.IsNull(owner) || !owner.gameObjectField.activeInHierarchy || owner.gameObjectField.isPrefab) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && c.methodName == methodName) c.done = true;
		}

		static void StopObjectCoroutines(GameObject go)
		{
			foreach (Coroutine c in coroutines) if (!c.done && c.owner.gameObjectField == go) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
			c.waitFor = y is IEnumerator ? StartCoroutine(c.owner, (IEnumerator)y, null) : y;
		}

		static bool Ready(Coroutine c)
		{
			if (frameCount < c.resumeFrame || time < c.resumeTime - 1e-6) return false;
			if (c.waitFor is AsyncOperation) return ((AsyncOperation)c.waitFor).isDone;
			// Any other yielded value resumes in the next frame's coroutine pass, after Update;
			// Unity resumes WaitForFixedUpdate after the fixed step and WaitForEndOfFrame at the
			// end of the frame.
			return !(c.waitFor is Coroutine) || ((Coroutine)c.waitFor).done;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (Object.IsNull(c.owner) || !c.owner.gameObjectField.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (Object.IsNull(e.owner)) { invokes.Remove(e); continue; }
				if (time < e.due - 1e-6 || !e.owner.gameObjectField.activeInHierarchy) continue;
				e.due += e.rate;
				MethodInfo m = FindMethod(e.owner.GetType(), e.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else Call(e.owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
			}
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj)
		{
			if (!Object.IsNull(obj) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				List<GameObject> all = new List<GameObject>();
				foreach (Transform t in go.transform.AllInHierarchy()) all.Add(t.gameObject);
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) CallLifecycle((MonoBehaviour)c, "OnDestroy");
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				foreach (GameObject g in all) {
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null) {
					Disable(mb);
					if (mb.awoken) CallLifecycle(mb, "OnDestroy");
				}
				Forget(comp);
				comp.gameObjectField.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
			invokes.RemoveAll(e => (object)e.owner == mb);
		}

		static void RunDestroys()
		{
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		// ---- scenes ----
		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == name) return i;
			return -1;
		}

		internal static AsyncOperation RequestLoad(string name, bool additive, bool async)
		{
			int index = SceneIndex(name);
			if (index < 0) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation { sceneIndex = index, additive = additive, requestFrame = async ? frameCount : -1 };
			if (!inFrame && !async) LoadScene(op);
			else pendingLoads.Add(op);
			return op;
		}

		static void RunLoads()
		{
			foreach (AsyncOperation op in pendingLoads.ToArray()) {
				// An async load completes at the end of the frame after the one it was requested
				// in, whatever the scene; Unity loads in the background over a varying number of
				// frames.
				if (op.requestFrame >= frameCount || !op.allowSceneActivation) continue;
				pendingLoads.Remove(op);
				LoadScene(op);
			}
		}

		internal static void LoadScene(AsyncOperation op)
		{
			KeyValuePair<string, Action> scene = scenes[op.sceneIndex];
			Console.WriteLine((op.additive ? "Scene added: " : "Scene loaded: ") + scene.Key);
			if (!op.additive) {
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parentField == null && !go.keepOnLoad) DestroyNow(go);
				destroyQueue.RemoveAll(o => Object.IsNull(o));
				loadedLevelName = scene.Key;
				levelLoadTime = time;
			}
			int first = objects.Count;
			building++;
			try {
				scene.Value();
			}
			catch (Exception e) {
				Debug.LogException(e);
			}
			finally {
				building--;
			}
			List<GameObject> created = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in created) if (!go.destroyed && go.activeInHierarchy) WakeObject(go);
			op.isDoneField = true;
			if (!op.additive) SendToBehaviours("OnLevelWasLoaded", op.sceneIndex);
		}

		internal static GameObject BuildPrefab(string name, Func<GameObject> build)
		{
			GameObject root;
			prefabBuilding++;
			building++;
			try {
				root = build();
			}
			finally {
				building--;
				prefabBuilding--;
			}
			if (root != null) prefabs[name] = root;
			return root;
		}

		// ---- the frame ----
		internal static void Step()
		{
			inFrame = true;
			frameCount++;
			realtime += FrameSeconds;
			double dt = FrameSeconds * timeScale;
			time += dt;
			deltaTime = (float)dt;
			Input.EngineUpdate();
			RunStarts();
			inFixed = true;
			while (fixedDeltaTime > 0f && time - fixedTime >= fixedDeltaTime - 1e-7) {
				fixedTime += fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.EngineFixedStep(fixedDeltaTime);
			}
			inFixed = false;
			RunStarts();
			// Per-component frame work such as animation and audio runs here, before Update; Unity
			// evaluates animations after Update, just before LateUpdate.
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.EngineFrame(deltaTime);
			}
			CallAll("Update");
			RunCoroutines();
			RunInvokes();
			CallAll("LateUpdate");
			// OnGUI is called once per frame here; Unity calls it several times per frame, for
			// layout, for repaint and for each input event.
			CallAll("OnGUI");
			GUI.EngineEndFrame();
			RunDestroys();
			RunLoads();
			inFrame = false;
		}
	}
}
