// Stand-in for the EZ GUI plug-in (Above and Beyond Software): its EZAnimation tweens AnimatePosition,
// AnimateScale, FadeSprite and FadeText. An animation waits its delay on the engine clock (Time.time),
// takes its start value then, reaches its end value after the duration, and then calls its completion
// delegate. A tween that begins on a value that another tween is already moving takes over from it
// (the older one stops without calling its delegate).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each animation reposts its Step on EngineLoop every frame; values travel as four floats (a
/// position or scale gets a zero fourth), and the interpolator is called per component with elapsed
/// time, start, change and duration, linear when none is given. Begin, once the delay has passed,
/// stops entries on the static running list with the same target and kind or a destroyed target,
/// records the start, adds dest to it in By mode, and calls the start delegate. A destroyed target
/// or a takeover ends stepping silently, while reaching the duration sets the exact end value
/// first.
/// </summary>
public class EZAnimation
{
	public enum ANIM_MODE { To, By }

	// (elapsed time, start value, change, duration) -> value
	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	protected enum Kind { Position, Scale, SpriteColor, TextColor }

	static List<EZAnimation> running = new List<EZAnimation>();

	protected Kind kind;
	protected UnityEngine.Object target;
	ANIM_MODE mode;
	float[] dest, from, to;
	Interpolator interp;
	float duration, startTime;
	bool begun, stopped;
	CompletionDelegate startDel, endDel;

	protected void Run(UnityEngine.Object target, Kind kind, ANIM_MODE mode, float[] dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		this.target = target;
		this.kind = kind;
		this.mode = mode;
		this.dest = dest;
		this.interp = interp != null ? interp : new Interpolator(linear);
		this.duration = duration;
		this.startDel = startDel;
		this.endDel = endDel;
		startTime = Time.time + delay;
		EngineLoop.Post(Step);
	}

	void Stop()
	{
		stopped = true;
		running.Remove(this);
	}

	void Step()
	{
		if (stopped) return;
		if (target == null) { Stop(); return; }
		float now = Time.time;
		if (!begun) {
			if (now < startTime) { EngineLoop.Post(Step); return; }
			Begin();
		}
		float t = now - startTime;
		if (t >= duration) {
			Set(to);
			Stop();
			if (endDel != null) endDel(this);
			return;
		}
		float[] v = new float[4];
		for (int i = 0; i < 4; i++) v[i] = interp(t, from[i], to[i] - from[i], duration);
		Set(v);
		EngineLoop.Post(Step);
	}

	void Begin()
	{
		begun = true;
		for (int i = running.Count - 1; i >= 0; i--) {
			EZAnimation other = running[i];
			if (other.target == null || ((object)other.target == (object)target && other.kind == kind)) other.Stop();
		}
		running.Add(this);
		from = Get();
		to = new float[4];
		for (int i = 0; i < 4; i++) to[i] = mode == ANIM_MODE.By ? from[i] + dest[i] : dest[i];
		if (startDel != null) startDel(this);
	}

	float[] Get()
	{
		switch (kind) {
		case Kind.Position: return Vec(((GameObject)target).transform.localPosition);
		case Kind.Scale: return Vec(((GameObject)target).transform.localScale);
		case Kind.SpriteColor: return Col(((SpriteRoot)target).color);
		default: return Col(((SpriteText)target).color);
		}
	}

	void Set(float[] v)
	{
		switch (kind) {
		case Kind.Position: ((GameObject)target).transform.localPosition = new Vector3(v[0], v[1], v[2]); break;
		case Kind.Scale: ((GameObject)target).transform.localScale = new Vector3(v[0], v[1], v[2]); break;
		case Kind.SpriteColor: ((SpriteRoot)target).SetColor(new Color(v[0], v[1], v[2], v[3])); break;
		default: ((SpriteText)target).SetColor(new Color(v[0], v[1], v[2], v[3])); break;
		}
	}

	protected static float[] Vec(Vector3 v) { return new float[] { v.x, v.y, v.z, 0f }; }
	protected static float[] Col(Color c) { return new float[] { c.r, c.g, c.b, c.a }; }

	// Interpolators (the usual easing curves)
	public static float linear(float t, float b, float c, float d) { return c * t / d + b; }
	public static float sinusIn(float t, float b, float c, float d) { return -c * (float)Math.Cos(t / d * (Math.PI / 2)) + c + b; }
	public static float sinusOut(float t, float b, float c, float d) { return c * (float)Math.Sin(t / d * (Math.PI / 2)) + b; }
	public static float quarticIn(float t, float b, float c, float d) { t /= d; return c * t * t * t * t + b; }
	public static float quinticIn(float t, float b, float c, float d) { t /= d; return c * t * t * t * t * t + b; }
	public static float quinticOut(float t, float b, float c, float d) { t = t / d - 1; return c * (t * t * t * t * t + 1) + b; }
	public static float bounceIn(float t, float b, float c, float d) { return c - bounceOut(d - t, 0, c, d) + b; }
	public static float bounceOut(float t, float b, float c, float d)
	{
		t /= d;
		if (t < 1 / 2.75f) return c * (7.5625f * t * t) + b;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return c * (7.5625f * t * t + 0.75f) + b; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return c * (7.5625f * t * t + 0.9375f) + b; }
		t -= 2.625f / 2.75f;
		return c * (7.5625f * t * t + 0.984375f) + b;
	}
	// overshoots and settles on the end value
	public static float spring(float t, float b, float c, float d)
	{
		t /= d;
		return b + c * (1f - (float)(Math.Cos(t * Math.PI * 4.5) * Math.Exp(-6 * t)));
	}
}

public class AnimatePosition : EZAnimation
{
	// moves transform.localPosition
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.Run(sub, Kind.Position, mode, Vec(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

public class AnimateScale : EZAnimation
{
	// scales transform.localScale
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale a = new AnimateScale();
		a.Run(sub, Kind.Scale, mode, Vec(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

public class FadeSprite : EZAnimation
{
	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.Run(sprite, Kind.SpriteColor, mode, Col(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

public class FadeText : EZAnimation
{
	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText a = new FadeText();
		a.Run(text, Kind.TextColor, mode, Col(dest), interp, duration, delay, startDel, del);
		return a;
	}
}
