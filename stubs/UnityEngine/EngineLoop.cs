// The stand-in's own frame loop (Unity's player loop): time, Start/Update/LateUpdate, invokes, coroutines, destroys, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Length of one frame in seconds (unscaled).
		public static float DeltaTime = 1f / 30f;
		// Stand-in setter for the tests: exceptions from game messages/coroutines are then rethrown instead of only logged.
		public static bool ThrowExceptions;
		// Set once Application.Quit has run; the loop then runs no more frames.
		public static bool Quitting { get; internal set; }
		public static bool InFrame { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> posted = new List<Action>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static bool endOfFrame;

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		// Runs the callback at the start of the next frame.
		public static void Post(Action action) { posted.Add(action); }

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames && !Quitting; i++) Step();
		}
		public static void Run(float seconds)
		{
			double end = Time.realtime + seconds - 1e-6;
			while (!Quitting && Time.realtime < end) Step();
		}
		// Steps until the condition holds (true) or the seconds run out (false).
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			double end = Time.realtime + maxSeconds - 1e-6;
			while (!condition()) {
				if (Quitting || Time.realtime >= end) return false;
				Step();
			}
			return true;
		}

		public static void Step()
		{
			if (InFrame) throw new InvalidOperationException("EngineLoop.Step called inside a frame");
			InFrame = true;
			try {
				Time.Advance(DeltaTime);
				Action[] actions = posted.ToArray();
				posted.Clear();
				foreach (Action a in actions) Guard(a);
				MonoBehaviour[] list = behaviours.ToArray();
				foreach (MonoBehaviour mb in list)
					if (mb.onEnabled && !mb.destroyed && !mb.started) { mb.started = true; Messages.Call(mb, "Start"); }
				// FixedUpdate runs exactly once per frame here, before Update and on the same
				// DeltaTime, whereas Unity calls it on its own fixed timestep, zero or more times
				// per frame.
				Call(list, "FixedUpdate");
				Call(list, "Update");
				RunInvokes();
				ResumeCoroutines();
				Call(list, "LateUpdate");
				endOfFrame = true;
				ResumeCoroutines();
				endOfFrame = false;
				RunDestroys();
				Application.FinishLevelLoad();
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				Input.EndFrame();
			} finally {
				InFrame = false;
				endOfFrame = false;
			}
		}
		static void Call(MonoBehaviour[] list, string message)
		{
			foreach (MonoBehaviour mb in list)
				if (mb.onEnabled && mb.started && !mb.destroyed) Messages.Call(mb, message);
		}

		// Wakes inactive objects as a scene load does: all are active before the first Awake runs; then, object by
		// object in the order given, Awake and OnEnable of each component.
		public static void Wake(IList<GameObject> objects)
		{
			foreach (GameObject go in objects) if (!go.destroyed) go.SetActiveBare(true);
			foreach (GameObject go in objects)
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !go.destroyed && go.active) mb.Refresh();
				}
		}

		internal static void SendToAll(string message, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.active) Messages.Send(mb, message, value, hasValue);
		}

		// Destroys every object and clears coroutines, invokes, posted actions, input, time, Application and Screen state;
		// Random starts again from the same seed.
		// PlayerPrefs are saved to (and later read again from) the data folder, which stays.
		public static void Reset()
		{
			bool t = ThrowExceptions;
			ThrowExceptions = false;
			try {
				// OnDestroy handlers may make new objects (lazy singletons): a few passes, then the rest go silently.
				for (int pass = 0; pass < 3; pass++) {
					ClearQueues();
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
				}
				foreach (GameObject go in objects) {
					go.destroyed = true;
					foreach (Component c in go.components) c.destroyed = true;
				}
			} finally { ThrowExceptions = t; }
			ClearQueues();
			objects.Clear();
			behaviours.Clear();
			PlayerPrefs.Save();
			PlayerPrefs.Unload();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			Resources.Reset();
			Debug.isDebugBuild = false;
			Random.seed = 1;
			Quitting = false;
		}
		static void ClearQueues()
		{
			posted.Clear(); invokes.Clear(); destroys.Clear();
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		// --- errors ---
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogException(e);
			if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
		}
		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		// --- invokes ---
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + (double)time, rate = rate });
		}
		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray()) {
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.timeD < inv.due - 1e-6) continue;
				if (inv.rate < 0f) invokes.Remove(inv);
				else inv.due = Math.Max(inv.due + inv.rate, Time.timeD);
				MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method, null, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Messages.Invoke(inv.owner, m, null);
			}
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.active) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		// Runs the coroutine up to its next yield that has to wait.
		static void Advance(Coroutine co)
		{
			while (!co.done) {
				if (co.owner.destroyed) { Finish(co); return; }
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { more = false; Finish(co); Report(e); }
				if (!more) { Finish(co); return; }
				object y = co.routine.Current;
				if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
				co.wait = y;
				co.waitFrame = Time.frameCount + (endOfFrame && y is WaitForEndOfFrame ? 1 : 0);
				if (y is WaitForSeconds) co.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				if (y is Coroutine && ((Coroutine)y).done) continue;
				return;
			}
		}
		static void Finish(Coroutine co)
		{
			if (co.done && !coroutines.Contains(co)) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in coroutines.ToArray()) if (!w.done && w.wait == co) Advance(w);
		}
		static void ResumeCoroutines()
		{
			int frame = Time.frameCount;
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) { Finish(co); continue; }
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame && co.waitFrame <= frame;
				else if (endOfFrame || co.waitFrame >= frame) ready = false;
				else if (w is WaitForSeconds) ready = Time.timeD >= co.resumeAt - 1e-6;
				else if (w is YieldInstruction) ready = !((YieldInstruction)w).keepWaiting;
				else ready = true;
				if (ready) Advance(co);
			}
		}
		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			List<Coroutine> stop = coroutines.FindAll(match);
			foreach (Coroutine co in stop) co.done = true;
			coroutines.RemoveAll(match);
			foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.wait is Coroutine && ((Coroutine)co.wait).done && stop.Contains((Coroutine)co.wait)) Advance(co);
		}

		// --- destroying ---
		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(t, 0f)));
		}
		static void RunDestroys()
		{
			List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= Time.timeD + 1e-6);
			destroys.RemoveAll(d => d.Value <= Time.timeD + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) if (d.Key) DestroyNow(d.Key);
		}
		// OnDisable then OnDestroy; a game object takes its children and components with it.
		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. Destroy the game object instead."); return; }
			List<Component> parts = new List<Component>();
			List<GameObject> all = go != null ? go.Hierarchy() : new List<GameObject>();
			foreach (GameObject g in all) parts.AddRange(g.components);
			if (comp != null) parts.Add(comp);
			foreach (Component c in parts) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.onEnabled && !mb.destroyed) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
			}
			foreach (Component c in parts) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
			}
			foreach (Component c in parts) {
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			}
			foreach (GameObject g in all) g.destroyed = true;
			if ((object)go != null) go.transform.DetachBare();	// (object): a destroyed object already compares == null
			else if ((object)comp != null) comp.gameObject.components.Remove(comp);
			obj.destroyed = true;
		}
	}

	// Finds and calls message methods by name (any access level, declared on the class or a base below MonoBehaviour).
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static List<MethodInfo> Candidates(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> list;
			if (byName.TryGetValue(name, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return byName[name] = list;
		}
		// The method that takes the value (or the one without parameters).
		internal static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Candidates(type, name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || !hasValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return hasValue ? one ?? none : none ?? one;
		}
		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				return m.Invoke(target, args);
			} catch (Exception e) { EngineLoop.Report(e); return null; }
		}
		// A message: a method returning IEnumerator runs as a coroutine. False when there is no such method.
		internal static bool Send(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(target.GetType(), name, value, hasValue);
			if (m == null) {
				if (hasValue && Candidates(target.GetType(), name).Count > 0)
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong parameter type");
				return false;
			}
			object r = Invoke(target, m, value);
			if (r is IEnumerator) EngineLoop.StartCoroutine(target, (IEnumerator)r, null);
			return true;
		}
		internal static void Call(MonoBehaviour target, string name) { Send(target, name, null, false); }
	}
}
