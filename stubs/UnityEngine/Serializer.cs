// Stands in for what Unity's serializer does to script components: default values of serialized fields, and
// the field-by-field copy that Instantiate makes of a game object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // the serialization flags are what Unity reads, too

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Public or [SerializeField], not static, readonly or [NonSerialized], of a type Unity can store.
		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanStore(f.FieldType);
		}
		static bool CanStore(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && CanStore(t.GetElementType());
			// A List of Lists or of arrays passes here, and below, any struct counts as storable;
			// Unity stores neither nested containers nor structs without [Serializable], apart
			// from its own built-in ones.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanStore(t.GetGenericArguments()[0]);
			return t.IsValueType || IsSerializableClass(t);
		}
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// Serialized fields still null become "", an empty array or List, or a new [Serializable] object.
		internal static void FillDefaults(object target) { FillDefaults(target, target.GetType(), 0); }
		static void FillDefaults(object target, Type type, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (!IsSerialized(f)) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(target);
					if (v == null) {
						if (ft == typeof(string)) v = "";
						else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
						else if (IsSerializableClass(ft) && depth < 7) v = New(ft);
						if (v != null) f.SetValue(target, v);
					}
					// Nested [Serializable] objects are filled at most seven levels deep; Unity's
					// own serialization depth limit is ten.
					if (v != null && IsSerializableClass(ft) && depth < 7) FillDefaults(v, v.GetType(), depth + 1);
				}
		}
		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// A component class by name (AddComponent("BoxCollider")), engine classes first.
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			found = typeof(Component).Assembly.GetType("UnityEngine." + name);
			if (found == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					Type t;
					try { t = a.GetType(name); } catch (Exception) { t = null; }
					if (t != null) { found = t; break; }
				}
			if (found != null && !typeof(Component).IsAssignableFrom(found)) found = null;
			return types[name] = found;
		}

		// --- Instantiate ---
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null) {
				Object copy = original.CloneBare();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> from = src.Hierarchy();
			List<Component[]> pairs = new List<Component[]>();
			foreach (GameObject g in from) {
				GameObject c = new GameObject(g.name);
				c.SetActiveBare(g.active || g.prefab);
				c.tag = g.tag;
				c.layer = g.layer;
				map[g] = c;
				map[g.transform] = c.transform;
				c.transform.localPosition = g.transform.localPosition;
				c.transform.localRotation = g.transform.localRotation;
				c.transform.localScale = g.transform.localScale;
				if (g != src) c.transform.AttachBare((Transform)map[g.transform.parent]);
				foreach (Component part in g.components.ToArray())
					if (!(part is Transform) && !part.destroyed) {
						Component made = c.AddBare(part.GetType());
						if (made != null) { map[part] = made; pairs.Add(new Component[] { part, made }); }
					}
			}
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);
			foreach (Component[] p in pairs) {
				MonoBehaviour mb = p[1] as MonoBehaviour;
				if (mb != null) { FillDefaults(mb); EngineLoop.behaviours.Add(mb); }
			}
			foreach (Component[] p in pairs) {
				MonoBehaviour mb = p[1] as MonoBehaviour;
				if (mb != null) mb.Refresh();
			}
			return comp != null ? (Object)map[comp] : root;
		}
		// Game classes copy their serialized fields; the stand-ins' own classes (this assembly) copy all their fields
		// but delegates and [NonSerialized] ones, with their own helper objects (e.g. animation states) copied too.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyFields(t, from, to, map, 0);
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).m_enabled = b.m_enabled;
		}
		static void CopyFields(Type t, object from, object to, Dictionary<object, object> map, int depth)
		{
			bool own = t.Assembly == typeof(Component).Assembly;
			foreach (FieldInfo f in t.GetFields(Fields))
				if (own ? !f.IsStatic && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.Attributes & FieldAttributes.NotSerialized) == 0 : IsSerialized(f))
					f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		// References into the copied hierarchy point at the copies; arrays, Lists, Dictionaries, [Serializable] objects
		// and the stand-ins' own helper objects are copied.
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object || depth >= 7) return v;
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1) {
				Array a = (Array)v, c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList c = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) c.Add(Copy(o, map, depth + 1));
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				IDictionary c = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) c[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
				return c;
			}
			bool own = t.IsClass && t.Assembly == typeof(Component).Assembly && !typeof(Delegate).IsAssignableFrom(t);
			if (!own && !IsSerializableClass(t)) return v;
			object copy = own ? memberwiseClone.Invoke(v, null) : New(t);
			// Recording the copy keeps an object that several fields share shared in the clone;
			// Unity's serializer gives each field holding a plain [Serializable] object its own
			// copy.
			map[v] = copy;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyFields(b, v, copy, map, depth + 1);
			return copy;
		}
	}
}
