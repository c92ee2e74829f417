// Stands in for UnityEngine.MonoBehaviour and the yield instructions of coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		// Awake once the object is active; OnEnable/OnDisable when "active and enabled" changes.
		internal void Refresh()
		{
			if (destroyed || m_gameObject == null) return;
			if (m_gameObject.active && !awoken) {
				awoken = true;
				Messages.Call(this, "Awake");
				if (destroyed) return;
			}
			bool run = awoken && enabled && m_gameObject.active;
			if (run && !onEnabled) { onEnabled = true; Messages.Call(this, "OnEnable"); }
			else if (!run && onEnabled) { onEnabled = false; Messages.Call(this, "OnDisable"); }
		}

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		/// <summary>
		/// A rate of zero or less is clamped to 0 and passed on here, whereas Unity throws for a
		/// rate not above 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, Math.Max(repeatRate, 0f)); }
		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.invokes.Exists(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
				return null;
			}
			IEnumerator routine = (IEnumerator)Messages.Invoke(this, m, value);
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}
		// By name only stops coroutines that were started by name (as in Unity).
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(c => c.owner == this && c.methodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(c => c.owner == this); }
	}

	// The coroutine runner waits while keepWaiting is true (checked once a frame, after Update).
	public class YieldInstruction
	{
		/// <summary>
		/// In Unity this property belongs to CustomYieldInstruction, not to YieldInstruction.
		/// </summary>
		public virtual bool keepWaiting { get { return false; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int waitFrame;
		internal double resumeAt;
		public override bool keepWaiting { get { return !done; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here, whereas Unity reports values in between while the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }
	}
}
