// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): a Java class name resolves to the .NET stand-in with the same full name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal Type type;
		internal object instance;

		internal AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { Invoke(instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(instance, methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(null, methodName, args)); }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where it releases the reference to the
		/// underlying Java object.
		/// </summary>
		public void Dispose() { }

		object Invoke(object target, string methodName, object[] args)
		{
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(target, args);
		}

		static T Wrap<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return result == null ? default(T) : (T)(object)new AndroidJavaObject { type = result.GetType(), instance = result };
			return result == null ? default(T) : (T)result;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { type = Resolve(className); }

		internal static Type Resolve(string className)
		{
			var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}
	}
}
