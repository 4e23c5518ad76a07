// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: calls on a Java class go, by reflection,
// to the C# stand-in registered for that Java class name in AndroidJavaRegistry (the plugin stand-ins fill it).
// Call/CallStatic find the method of that name (static or instance, any visibility);
// a returned object that is not a primitive or string comes back wrapped in an AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJavaRegistry
	{
		static readonly Dictionary<string, Func<object>> s_Factories = new Dictionary<string, Func<object>>();
		static readonly Dictionary<string, object> s_ClassObjects = new Dictionary<string, object>();

		// The factory makes the object that stands for the class (made once, on first use).
		public static void Register(string javaClassName, Func<object> factory) { s_Factories[javaClassName] = factory; s_ClassObjects.Remove(javaClassName); }

		internal static object ClassObject(string javaClassName)
		{
			object o;
			if (s_ClassObjects.TryGetValue(javaClassName, out o)) return o;
			Func<object> f;
			if (s_Factories.TryGetValue(javaClassName, out f)) o = f();
			s_ClassObjects[javaClassName] = o;
			return o;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string m_ClassName;
		protected object m_Target;
		protected Type m_Type;
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

		protected AndroidJavaObject() { }

		internal static AndroidJavaObject Wrap(object target, string className)
		{
			AndroidJavaObject o = new AndroidJavaObject();
			o.m_ClassName = className;
			o.m_Target = target;
			o.m_Type = target != null ? target.GetType() : null;
			return o;
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose releases the underlying Java reference.
		/// </summary>
		public void Dispose() { }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args, true)); }

		/// <summary>
		/// Here Call and CallStatic both reach static and instance methods, while Unity's Call
		/// reaches only instance methods and CallStatic only static ones. A method that is not
		/// found is only logged and gives null, where Unity throws an AndroidJavaException.
		/// </summary>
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
		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
			m_Target = AndroidJavaRegistry.ClassObject(className);
			m_Type = m_Target != null ? m_Target.GetType() : null;
			// An unknown class is only logged here; Unity throws an AndroidJavaException when the
			// Java class cannot be found.
			if (m_Type == null) Debug.Log("AndroidJavaClass: no stand-in for Java class " + className);
		}
	}
}
