// Stand-in for Unity's AndroidJavaClass, AndroidJavaObject and AndroidJNI: calls on a Java class go, by reflection,
// to the C# stand-in registered for that Java class name in AndroidJavaRegistry (the plugin stand-ins fill it).
// Call/CallStatic/Get/GetStatic/Set/SetStatic find the member of that name (static or instance, any visibility);
// a returned object that is not a primitive or string comes back wrapped in an AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJavaRegistry
	{
		static readonly Dictionary<string, Func<object>> s_Factories = new Dictionary<string, Func<object>>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly Dictionary<string, object> s_ClassObjects = new Dictionary<string, object>();

		// The factory makes the object that stands for the class (made once, on first use) and for each new AndroidJavaObject.
		public static void Register(string javaClassName, Func<object> factory) { s_Factories[javaClassName] = factory; s_Types.Remove(javaClassName); s_ClassObjects.Remove(javaClassName); }
		// A C# type whose static members stand for the class (its instances are made with its parameterless constructor).
		public static void Register(string javaClassName, Type csharpType) { s_Types[javaClassName] = csharpType; s_Factories.Remove(javaClassName); s_ClassObjects.Remove(javaClassName); }
		public static bool IsRegistered(string javaClassName) { return s_Factories.ContainsKey(javaClassName) || s_Types.ContainsKey(javaClassName); }
		public static void Clear() { s_Factories.Clear(); s_Types.Clear(); s_ClassObjects.Clear(); }

		internal static Type TypeOf(string javaClassName)
		{
			Type t;
			if (s_Types.TryGetValue(javaClassName, out t)) return t;
			object o = ClassObject(javaClassName);
			return o != null ? o.GetType() : null;
		}

		internal static object ClassObject(string javaClassName)
		{
			object o;
			if (s_ClassObjects.TryGetValue(javaClassName, out o)) return o;
			Func<object> f;
			if (s_Factories.TryGetValue(javaClassName, out f)) o = f();
			s_ClassObjects[javaClassName] = o;
			return o;
		}

		internal static object NewObject(string javaClassName, object[] args)
		{
			Func<object> f;
			if (s_Factories.TryGetValue(javaClassName, out f)) return f();
			Type t;
			if (s_Types.TryGetValue(javaClassName, out t) && !(t.IsAbstract && t.IsSealed))
				return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, args.Length > 0 ? args : null, null);
			return null;
		}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string m_ClassName;
		protected object m_Target;
		protected Type m_Type;
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			m_Target = AndroidJavaRegistry.NewObject(className, args ?? new object[0]);
			m_Type = m_Target != null ? m_Target.GetType() : AndroidJavaRegistry.TypeOf(className);
			if (m_Type == null) Debug.Log("AndroidJavaObject: no stand-in for Java class " + className);
		}

		internal static AndroidJavaObject Wrap(object target, string className)
		{
			AndroidJavaObject o = new AndroidJavaObject();
			o.m_ClassName = className;
			o.m_Target = target;
			o.m_Type = target != null ? target.GetType() : null;
			return o;
		}

		// The C# stand-in behind this Java object (null when there is none).
		public object target { get { return m_Target; } }
		public string javaClassName { get { return m_ClassName; } }

		public void Dispose() { }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args, true)); }
		public T Get<T>(string fieldName) { return Convert<T>(GetMember(fieldName)); }
		public T GetStatic<T>(string fieldName) { return Convert<T>(GetMember(fieldName)); }
		public void Set<T>(string fieldName, T value) { SetMember(fieldName, value); }
		public void SetStatic<T>(string fieldName, T value) { SetMember(fieldName, value); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }

		protected virtual object GetMember(string name)
		{
			if (m_Type == null) { Missing(name); return null; }
			FieldInfo f = m_Type.GetField(name, Any);
			if (f != null) return f.GetValue(f.IsStatic ? null : m_Target);
			PropertyInfo p = m_Type.GetProperty(name, Any);
			if (p != null) return p.GetValue(p.GetGetMethod(true).IsStatic ? null : m_Target, null);
			Missing(name);
			return null;
		}

		void SetMember(string name, object value)
		{
			if (m_Type == null) { Missing(name); return; }
			FieldInfo f = m_Type.GetField(name, Any);
			if (f != null) { f.SetValue(f.IsStatic ? null : m_Target, Arg(value, f.FieldType)); return; }
			PropertyInfo p = m_Type.GetProperty(name, Any);
			if (p != null) { p.SetValue(p.GetSetMethod(true).IsStatic ? null : m_Target, Arg(value, p.PropertyType), null); return; }
			Missing(name);
		}

		object Invoke(string name, object[] args, bool isStatic)
		{
			if (args == null) args = new object[0];
			if (m_Type == null) { Missing(name); return null; }
			foreach (MethodInfo m in m_Type.GetMethods(Any))
			{
				if (m.Name != name) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				if (!m.IsStatic && m_Target == null) continue;
				object[] call = new object[ps.Length];
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					try { call[i] = Arg(args[i], ps[i].ParameterType); }
					catch (Exception) { ok = false; }
				}
				if (!ok) continue;
				try { return m.Invoke(m.IsStatic ? null : m_Target, call); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
			Missing(name);
			return null;
		}

		static object Arg(object a, Type t)
		{
			if (a == null || t.IsInstanceOfType(a)) return a;
			AndroidJavaObject j = a as AndroidJavaObject;
			if (j != null && (j.m_Target == null || t.IsInstanceOfType(j.m_Target))) return j.m_Target;
			if (t.IsEnum) return Enum.ToObject(t, a);
			return System.Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		static T Convert<T>(object result)
		{
			if (result == null) return default(T);
			if (result is T) return (T)result;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(result, result.GetType().FullName);
			if (typeof(T) == typeof(string)) return (T)(object)result.ToString();
			return (T)System.Convert.ChangeType(result, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		void Missing(string member) { Debug.Log("AndroidJava: " + m_ClassName + "." + member + " has no stand-in; ignored"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		const string UnityPlayer = "com.unity3d.player.UnityPlayer";

		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
			m_Target = AndroidJavaRegistry.ClassObject(className);
			m_Type = AndroidJavaRegistry.TypeOf(className);
			if (m_Type == null && className != UnityPlayer) Debug.Log("AndroidJavaClass: no stand-in for Java class " + className);
		}

		// UnityPlayer.currentActivity is the activity: the stand-in registered for the activity class if any.
		protected override object GetMember(string name)
		{
			if (m_Type == null && m_ClassName == UnityPlayer && name == "currentActivity")
			{
				const string activity = "com.unity3d.player.UnityPlayerActivity";
				return Wrap(AndroidJavaRegistry.ClassObject(activity), activity);
			}
			return base.GetMember(name);
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
	}
}
