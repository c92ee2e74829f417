// Stands in for UnityEngine.Object: name, instance id, destroy/instantiate/find, and "destroyed compares equal to null".
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string m_name;
		internal bool destroyed;
		internal bool keepOnLoad;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		internal Object CloneBare() { Object o = (Object)MemberwiseClone(); o.id = ++lastId; o.keepOnLoad = false; return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj) EngineLoop.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			if (!target) return;
			Component c = target as Component;
			// A component's game object, or the game object itself, is marked wherever it sits in
			// the hierarchy, whereas Unity keeps only root game objects and warns for others.
			if (c != null) c.gameObject.keepOnLoad = true;
			else target.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Serializer.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Serializer.Clone(original, position, rotation);
		}

		// Live objects on active game objects, in creation order.
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = Find(type, true);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) { return Find(type, false); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		static Object[] Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.objects.ToArray()) {
				if (go.destroyed || !go.active) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				else foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (first && found.Count > 0) break;
			}
			return ToArray(found, type);
		}

		// An array of the asked element type, so that callers may cast it ("as Bed[]").
		internal static Object[] ToArray(IList list, Type type)
		{
			if (type == null || !typeof(Object).IsAssignableFrom(type)) type = typeof(Object);
			Object[] a = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(a, 0);
			return a;
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Uses the short type name, whereas Unity shows the full one, such as
		/// UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}
}
