using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Base of the job tests: a fresh engine and an empty data folder for each test. Restart() plays
// the game being closed and opened again: every object goes, the data folder stays.
public abstract class EngineTest : IDisposable {
	protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest() {
		Directory.CreateDirectory(DataFolder);
		Restart();
	}

	protected void Restart() {
		Reset();
		Application.SetDataFolder(DataFolder);
		EngineLoop.ThrowExceptions = true;
	}

	// Adds a component the way a scene holds it: its fields are set before Awake runs.
	protected static T Add<T>(string name, Action<T> setUp = null) where T : Component {
		var go = new GameObject(name);
		go.active = false;
		T c = go.AddComponent<T>();
		if (setUp != null) setUp(c);
		go.active = true;
		return c;
	}

	// The static delegate fields of the game and the stand-ins.
	static readonly FieldInfo[] staticHandlers = new[] { typeof(GameManager).Assembly, typeof(IABAndroidManager).Assembly }
		.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)).ToArray();

	// The engine's reset, and what a new process would not hold: handlers of static events whose objects are gone
	// (some never unsubscribe, such as the boot's network popup).
	static void Reset() {
		EngineLoop.Reset();
		foreach (FieldInfo f in staticHandlers) {
			Delegate handlers = (Delegate)f.GetValue(null);
			if (handlers == null) continue;
			foreach (Delegate d in handlers.GetInvocationList())
				if (d.Target is UnityEngine.Object) handlers = Delegate.Remove(handlers, d);
			f.SetValue(null, handlers);
		}
	}

	public virtual void Dispose() {
		Reset();
		try { Directory.Delete(DataFolder, true); } catch (IOException) { }
	}
}
