// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour): plain objects, messages sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Uses the short type name, as in "Player (GameObject)", whereas Unity prints the full
		/// name with its namespace, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t)
		{
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) return go;
				foreach (var c in go.components) if (t.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) return c;
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool m_active = true;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			if (Engine.building) Engine.built.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (Engine.building) return;
			if (was && !activeInHierarchy) Engine.Deactivated(this);
			else if (!was && activeInHierarchy) Engine.Activated(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool inactive, List<T> list)
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (var c in t.children.ToArray()) Collect(c, inactive, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (t == typeof(RectTransform))
			{
				if (!(transform is RectTransform)) transform.BecomeRect();
				return transform;
			}
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			var c = (Component)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t));
			// No constructor ran, so no field initializer either: a behaviour starts enabled.
			if (ctor == null && c is Behaviour b) b.m_enabled = true;
			c.gameObject = this;
			components.Add(c);
			if (!Engine.building && activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}

		public void SendMessage(string method, object value)
		{
			bool found = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				found |= Engine.Send(mb, method, value);
			if (!found) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string path) { return Engine.Find(path, false); }
		/// <summary>
		/// No tag list is checked here, so a tag that no object carries gives null, while Unity
		/// throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy && !Engine.building)
					Engine.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal object wait;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
		public static void print(object message) { Debug.Log(message); }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	/// <summary>
	/// The min and max arguments are dropped, so nothing can read them back; Unity's RangeAttribute
	/// keeps them in its min and max fields.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
