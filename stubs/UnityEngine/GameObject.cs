// Stands in for UnityEngine.GameObject: a named, tagged holder of components in the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		Transform m_transform;
		bool m_active = true;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
		/// is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = (Transform)Make(typeof(Transform));
			EngineLoop.objects.Add(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public bool active {
			get { return m_active; }
			set {
				if (m_active == value || destroyed) return;
				m_active = value;
				foreach (Component c in components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (!value) mb.StopAllCoroutines();
					mb.Refresh();
				}
			}
		}
		internal void SetActiveBare(bool value) { m_active = value; }
		// Stand-in setter: marks this inactive object and its children as a prefab asset (kept outside the scene in Unity):
		// they stay asleep and unfound, and Instantiate makes active, live copies.
		internal bool prefab;
		public GameObject MakePrefab() { foreach (GameObject g in Hierarchy()) g.prefab = true; return this; }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in m_transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		// --- components ---
		Component Make(Type type)
		{
			GameObject prev = Component.constructing;
			Component.constructing = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { EngineLoop.Report(e); return null; }
			finally { Component.constructing = prev; }
			c.m_gameObject = this;
			components.Add(c);
			return c;
		}
		static readonly List<Type> adding = new List<Type>();
		// Made but not yet awake (Instantiate copies fields first).
		internal Component AddBare(Type type) { return type == typeof(Transform) ? m_transform : Make(type); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
				Debug.LogError("AddComponent: cannot add '" + componentType + "' to " + name);
				return null;
			}
			if (adding.Contains(componentType)) return null; // two classes that require each other
			adding.Add(componentType);
			try {
				foreach (RequireComponentAttribute req in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
					if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
						AddComponent(req.m_Type0 == typeof(Collider) ? typeof(BoxCollider) : req.m_Type0);
			} finally { adding.Remove(componentType); }
			Component c = Make(componentType);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Serializer.FillDefaults(mb);
				EngineLoop.behaviours.Add(mb);
				mb.Refresh();
			}
			return c;
		}
		public Component AddComponent(string className)
		{
			Type t = Serializer.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Typed(Collect(type, false, false), type); }
		public T[] GetComponents<T>() { return Generic<T>(Collect(typeof(T), false, false)); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> a = Collect(type, true, false);
			return a.Count > 0 ? a[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Typed(Collect(type, true, includeInactive), type); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Generic<T>(Collect(typeof(T), true, includeInactive)); }

		// Components of the type on this object or (deep) also on its active (or all) descendants.
		List<Component> Collect(Type type, bool deep, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in deep ? Hierarchy() : Self()) {
				if (deep && !includeInactive && !go.m_active) continue;
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}
		// An array of the asked element type, so that callers may cast it ("as Hook[]").
		static Component[] Typed(List<Component> list, Type type)
		{
			Component[] a = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			list.CopyTo(a, 0);
			return a;
		}
		static T[] Generic<T>(List<Component> list)
		{
			T[] a = new T[list.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
			return a;
		}
		// This object and all its descendants, depth first.
		internal List<GameObject> Hierarchy()
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(list);
			return list;
		}
		void AddHierarchy(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform t in m_transform.children) t.gameObject.AddHierarchy(list);
		}

		// --- messages (to the behaviours of active objects; any access level, 0 or 1 argument) ---
		public void SendMessage(string methodName) { Deliver(Self(), methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Deliver(Self(), methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Deliver(Self(), methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(Self(), methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Deliver(Hierarchy(), methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { Deliver(Hierarchy(), methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Deliver(Hierarchy(), methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Deliver(Hierarchy(), methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { Deliver(Upwards(), methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Deliver(Upwards(), methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Deliver(Upwards(), methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Deliver(Upwards(), methodName, value, true, options); }

		List<GameObject> Self() { return new List<GameObject> { this }; }
		List<GameObject> Upwards()
		{
			List<GameObject> list = new List<GameObject>();
			for (Transform t = m_transform; t != null; t = t.parent) list.Add(t.gameObject);
			return list;
		}
		void Deliver(List<GameObject> targets, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets) {
				if (go.destroyed || !go.m_active) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && Messages.Send(mb, methodName, value, hasValue)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// --- finding ---
		// A name, or a path of names from a root ("/a/b" or "a/b").
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.objects) {
				if (go.destroyed || go.name != first) continue;
				if (slash < 0) { if (go.m_active && (!name.StartsWith("/") || go.m_transform.parent == null)) return go; continue; }
				if (go.m_transform.parent != null) continue;
				Transform t = go.m_transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.m_active) return t.gameObject;
			}
			return null;
		}
		// The most recently made of the active objects with the tag: a scene woken beside a loading scene (loaded
		// additively, before the loading root goes) finds its own objects, not the loading scene's.
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag simply finds nothing here (null, or an empty array from
		/// FindGameObjectsWithTag), whereas Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			for (int i = EngineLoop.objects.Count - 1; i >= 0; i--) {
				GameObject go = EngineLoop.objects[i];
				if (!go.destroyed && go.m_active && go.tag == tag) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.objects) if (!go.destroyed && go.m_active && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
