// Stand-in for the EZ GUI plug-in (Above and Beyond Software), its sprite classes (SpriteRoot, SpriteBase,
// AutoSpriteBase, PackedSprite, UVAnimation): sprites that hold their colour, size and hidden state and
// play frame animations. An animation ends after its frames at its frame rate on the engine clock (at
// once, on the next frame, when it has no frames or is not found) and then calls the completion
// delegate; one with loopCycles < 0 loops until stopped.
using System;
using UnityEngine;

[Serializable]
public class UVAnimation
{
	public string name = "";
	public int frameCount;
	public float framerate = 15f;
	public int loopCycles;	// extra passes; < 0 loops forever

	public UVAnimation() { }

	public UVAnimation(string name, int frameCount, float framerate)
	{
		this.name = name;
		this.frameCount = frameCount;
		this.framerate = framerate;
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width, height;
	public bool hideAtStart;
	protected bool hidden;

	protected virtual void Start()
	{
		if (hideAtStart) Hide(true);
	}

	public virtual void Hide(bool tf) { hidden = tf; }

	public bool IsHidden() { return hidden; }

	public virtual void SetColor(Color c) { color = c; }

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}
}

public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	public UVAnimation[] animations = new UVAnimation[0];

	int curAnimIndex = -1;
	bool playing, paused, forever;
	float endTime, remaining;
	int run;	// bumped by every play/stop/pause so a stale tick does nothing
	AnimCompleteDelegate animCompleteDelegate;

	public int CurAnimIndex { get { return curAnimIndex; } }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }

	public void PlayAnim(int index) { PlayAnim(index, 0); }

	public void PlayAnim(int index, int frame)
	{
		UVAnimation anim = animations != null && index >= 0 && index < animations.Length ? animations[index] : null;
		Play(index, anim, frame);
	}

	public void PlayAnim(string name) { PlayAnim(name, 0); }

	public void PlayAnim(string name, int frame)
	{
		int index = -1;
		for (int i = 0; animations != null && i < animations.Length; i++) {
			if (animations[i] != null && animations[i].name == name) { index = i; break; }
		}
		Play(index, index >= 0 ? animations[index] : null, frame);
	}

	public void StopAnim()
	{
		playing = paused = false;
		run++;
	}

	public void PauseAnim()
	{
		if (!playing || paused) return;
		paused = true;
		remaining = endTime - Time.time;
		run++;
	}

	public void UnpauseAnim()
	{
		if (!paused) return;
		paused = false;
		endTime = Time.time + remaining;
		Schedule();
	}

	public bool IsAnimating() { return playing && !paused; }

	void Play(int index, UVAnimation anim, int frame)
	{
		curAnimIndex = index;
		playing = true;
		paused = false;
		forever = anim != null && anim.loopCycles < 0;
		float length = 0f;
		if (anim != null && anim.framerate > 0f) {
			length = Math.Max(0, anim.frameCount - frame) / anim.framerate;
			if (anim.loopCycles > 0) length += anim.loopCycles * anim.frameCount / anim.framerate;
		}
		endTime = Time.time + length;
		run++;
		Schedule();
	}

	void Schedule()
	{
		if (forever) return;
		int r = run;
		EngineLoop.Post(delegate { Tick(r); });
	}

	void Tick(int r)
	{
		if (r != run || this == null) return;
		if (Time.time < endTime) { Schedule(); return; }
		playing = false;
		if (animCompleteDelegate != null) animCompleteDelegate(this);
	}
}

// the sprite base that plays named animations
public class AutoSpriteBase : SpriteBase
{
}

public class PackedSprite : AutoSpriteBase
{
	public UVAnimation[] textureAnimations { get { return animations; } }
}
