// Stand-in for AniMate (namespace Ani, tweening library): Mate.To/From/By move the named fields or
// properties of any object (float, Vector2, Vector3 or Color values; e.g. "position", "localScale",
// "color", or a script's own "X") over the duration on the engine clock (Time.time), after the "delay"
// option, eased by "easing" and "direction". Each call returns a Mate.Tween, a YieldInstruction that
// keeps a coroutine waiting until the values have arrived.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Ani
{
	public enum Animate { Once, OneShot }
	public enum AnimationEasingType { LinearEasing, CubicEasing }
	public enum EasingType { In, Out }

	public class Mate
	{
		public static Tween To(object obj, float duration, Hashtable options) { return new Tween(obj, duration, options, 0); }
		// from the given values to the present ones
		public static Tween From(object obj, float duration, Hashtable options) { return new Tween(obj, duration, options, 1); }
		// by the given amounts
		public static Tween By(object obj, float duration, Hashtable options) { return new Tween(obj, duration, options, 2); }

		public class Tween : YieldInstruction
		{
			const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

			object obj;
			float duration, startTime;
			int mode;
			AnimationEasingType easing;
			EasingType direction;
			List<string> names = new List<string>();
			List<object> given = new List<object>();
			List<float[]> from = new List<float[]>(), to = new List<float[]>();
			float lastP;
			bool begun, done;

			internal Tween(object obj, float duration, Hashtable options, int mode)
			{
				this.obj = obj;
				this.duration = duration;
				this.mode = mode;
				float delay = 0f;
				foreach (DictionaryEntry e in options) {
					string key = e.Key as string;
					if (key == "easing") easing = (AnimationEasingType)e.Value;
					else if (key == "direction") direction = (EasingType)e.Value;
					else if (key == "delay") delay = Convert.ToSingle(e.Value);
					else if (key != null) { names.Add(key); given.Add(e.Value); }
				}
				startTime = Time.time + delay;
				EngineLoop.Post(Step);
			}

			public override bool keepWaiting { get { return !done; } }

			void Step()
			{
				if (obj == null || (obj is UnityEngine.Object && (UnityEngine.Object)obj == null)) { done = true; return; }
				float now = Time.time;
				if (!begun) {
					if (now < startTime) { EngineLoop.Post(Step); return; }
					Begin();
				}
				float t = now - startTime;
				float p = t >= duration ? 1f : Ease(t / duration);
				for (int i = 0; i < names.Count; i++) {
					// By adds its share of the change to the present value, so it adds up with other tweens
					float[] a = mode == 2 ? ToFloats(Get(names[i])) : from[i], b = to[i], v = new float[a.Length];
					for (int k = 0; k < a.Length; k++) v[k] = mode == 2 ? a[k] + (b[k] - from[i][k]) * (p - lastP) : a[k] + (b[k] - a[k]) * p;
					Set(names[i], v);
				}
				lastP = p;
				if (t >= duration) done = true;
				else EngineLoop.Post(Step);
			}

			void Begin()
			{
				begun = true;
				for (int i = 0; i < names.Count; i++) {
					float[] now = ToFloats(Get(names[i]));
					float[] arg = ToFloats(given[i]);
					if (now == null || arg == null || now.Length != arg.Length) {
						names.RemoveAt(i); given.RemoveAt(i); i--;
						continue;
					}
					float[] end = arg;
					if (mode == 2) {
						end = new float[now.Length];
						for (int k = 0; k < now.Length; k++) end[k] = now[k] + arg[k];
					}
					from.Add(mode == 1 ? arg : now);
					to.Add(mode == 1 ? now : end);
				}
			}

			float Ease(float p)
			{
				if (easing == AnimationEasingType.LinearEasing) return p;
				if (direction == EasingType.In) return p * p * p;
				float q = 1f - p;
				return 1f - q * q * q;
			}

			object Get(string name)
			{
				PropertyInfo pi = obj.GetType().GetProperty(name, Flags);
				if (pi != null && pi.CanRead) return pi.GetValue(obj, null);
				FieldInfo fi = obj.GetType().GetField(name, Flags);
				return fi != null ? fi.GetValue(obj) : null;
			}

			void Set(string name, float[] v)
			{
				PropertyInfo pi = obj.GetType().GetProperty(name, Flags);
				if (pi != null && pi.CanWrite) { pi.SetValue(obj, FromFloats(v, pi.PropertyType), null); return; }
				FieldInfo fi = obj.GetType().GetField(name, Flags);
				if (fi != null) fi.SetValue(obj, FromFloats(v, fi.FieldType));
			}

			static float[] ToFloats(object v)
			{
				if (v is Vector3) { Vector3 a = (Vector3)v; return new float[] { a.x, a.y, a.z }; }
				if (v is Vector2) { Vector2 a = (Vector2)v; return new float[] { a.x, a.y }; }
				if (v is Color) { Color c = (Color)v; return new float[] { c.r, c.g, c.b, c.a }; }
				if (v is IConvertible) return new float[] { Convert.ToSingle(v) };
				return null;
			}

			static object FromFloats(float[] v, Type type)
			{
				if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
				if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v[3]);
				return Convert.ChangeType(v[0], type);
			}
		}
	}
}
