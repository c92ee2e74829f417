// Stand-in for iTween (tweening plug-in): ScaleTo moves a GameObject's localScale to "scale" over "time"
// seconds on the engine clock (real time with "ignoretimescale"), eased by "easetype", then sends
// "oncomplete" to "oncompletetarget" (default the tweened object) with "oncompleteparams". A pingPong
// loop goes back and forth until stopped and sends nothing. A new ScaleTo on an object replaces the one
// running there. The options are copied at the call, so the caller may reuse its Hashtable.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInOutQuad }
	public enum LoopType { none, pingPong }

	static List<iTween> tweens = new List<iTween>();

	GameObject target;
	Vector3 from, to;
	float time = 1f, startTime;
	EaseType ease = EaseType.easeInOutQuad;
	LoopType loop;
	bool ignoreTimeScale, stopped;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static void Init(GameObject target)
	{
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Stop(target);
		iTween tw = new iTween();
		tw.target = target;
		tw.from = target.transform.localScale;
		tw.to = args.Contains("scale") ? (Vector3)args["scale"] : tw.from;
		if (args.Contains("time")) tw.time = Convert.ToSingle(args["time"]);
		if (args.Contains("easetype")) tw.ease = (EaseType)args["easetype"];
		if (args.Contains("looptype")) tw.loop = (LoopType)args["looptype"];
		if (args.Contains("ignoretimescale")) tw.ignoreTimeScale = (bool)args["ignoretimescale"];
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		tw.onCompleteParams = args["oncompleteparams"];
		tw.startTime = tw.Now();
		tweens.Add(tw);
		EngineLoop.Post(tw.Step);
	}

	// every tween
	public static void Stop()
	{
		foreach (iTween tw in tweens) tw.stopped = true;
		tweens.Clear();
	}

	public static void Stop(GameObject target)
	{
		for (int i = tweens.Count - 1; i >= 0; i--) {
			if ((object)tweens[i].target == (object)target) {
				tweens[i].stopped = true;
				tweens.RemoveAt(i);
			}
		}
	}

	float Now() { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }

	void Step()
	{
		if (stopped) return;
		if (target == null) { stopped = true; tweens.Remove(this); return; }
		float t = Now() - startTime;
		while (t >= time && loop == LoopType.pingPong && time > 0f) {
			Vector3 v = from; from = to; to = v;
			startTime += time;
			t -= time;
		}
		if (t < time) {
			float p = Ease(t / time);
			target.transform.localScale = new Vector3(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p, from.z + (to.z - from.z) * p);
			EngineLoop.Post(Step);
			return;
		}
		target.transform.localScale = to;
		stopped = true;
		tweens.Remove(this);
		if (onComplete != null && onCompleteTarget != null) {
			if (onCompleteParams != null) onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			else onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease(float p)
	{
		if (ease == EaseType.linear) return p;
		return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
	}
}
