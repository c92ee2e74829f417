using System;
using System.IO;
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

	// The engine's reset, and what a new process would not hold: TriggerPatientsDied never unsubscribes (it lives
	// on the first scene's kept glory object), so the destroyed one's handler is dropped.
	static void Reset() {
		EngineLoop.Reset();
		FieldInfo f = typeof(Patient).GetField("OnPatientDied", BindingFlags.NonPublic | BindingFlags.Static);
		Delegate died = (Delegate)f.GetValue(null);
		if (died != null)
			foreach (Delegate d in died.GetInvocationList())
				if (d.Target is TriggerPatientsDied) died = Delegate.Remove(died, d);
		f.SetValue(null, died);
	}

	public virtual void Dispose() {
		Reset();
		try { Directory.Delete(DataFolder, true); } catch (IOException) { }
	}
}
