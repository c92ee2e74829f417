/*
 * Drives a wandering enemy that climbs out of a bed, walks between random active visitable
 * objects, drains points on a growing timer and dies when a match is flicked at it from close
 * range. InitializeInBed places it and starts the out-of-bed animation, the penalty timer and the
 * audio loop. OnAnimationComplete then adds its collider and starts Wander, and each PathStopped
 * picks a new destination. Kill cancels the timers and plays the die animation, and the end of
 * that animation destroys the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Seeker))]
[RequireComponent(typeof(PathFollower))]
[RequireComponent(typeof(PackedSprite))]

public class Mummy : Walkable
{
	public delegate void MummyHandler(Mummy mummy);

	/// <summary>
	/// Raised only at the end of InitializeInBed, so a mummy started with InitalizeNotInBed does
	/// not raise it.
	/// </summary>
	public static event MummyHandler OnMummyCreated;
	public static event MummyHandler OnMummyKilled;

	public float distanceToKill = 128f;
	public float timeForMatchFlick = 1f;
	public bool hasPointPenalty = true;
	public float pointPenalty = 10f;
	public float pointPenaltyMultiplier = 1.5f;
	public float pointPenaltyInterval = 5f;
	public Vector3 bedSpawnOffset;
	public Vector3 deltaMoveWhenOutOfBed;
	public GameObject burningMatchPrefab;
	public AudioSource characterAudioSource;
	public float minCharacterAudioPlayDelay = 4f;
	public float maxCharacterAudioPlayDelay = 10f;
	public AudioSource dieAudioSource;

	/// <summary>
	/// Tells OnAnimationComplete whether the animation that ended was the out-of-bed one or the die
	/// animation started by Kill.
	/// </summary>
	bool gettingOutOfBed = false;
	bool killed = false;
	VisitableObject currentDestination;
	HospitalManager hm;

	public void InitializeInBed(Bed bed)
	{
		hm = HospitalManager.instance;
		Vector3 pos = bed.patientHook.position + bedSpawnOffset;
		pos.y = pos.y + 1;
		transform.position = pos;
		gettingOutOfBed = true;

		PlayAnimation("outofbed");

		if (hasPointPenalty == true)
		{
			InvokeRepeating("PointPenalty", pointPenaltyInterval, pointPenaltyInterval);
		}
		PlayCharacterAudio();

		if (OnMummyCreated != null)
		{
			OnMummyCreated(this);
		}
	}

	public void PlayCharacterAudio()
	{
		if (characterAudioSource != null)
		{
			characterAudioSource.Play();
			// Reschedules itself with a fresh random delay, so the sound repeats at random
			// intervals while an audio source is set.
			Invoke("PlayCharacterAudio", UnityEngine.Random.Range(minCharacterAudioPlayDelay, maxCharacterAudioPlayDelay));
		}
	}

	public void InitalizeNotInBed()
	{
		Wander();
	}

	protected override void OnAnimationComplete(SpriteBase sprite)
	{
		if (gettingOutOfBed)
		{
			gettingOutOfBed = false;

			// The collider is added only after leaving the bed, so the mummy has none while the
			// out-of-bed animation plays.
			BoxCollider c = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
			c.size = new Vector3(64, 0, 100);
			c.center = new Vector3(0, 0, 40);
			Wander();
		}
		else if (killed)
		{
			Destroy(gameObject);
		}
	}

	void Wander()
	{
		Vector3 pos = transform.position + deltaMoveWhenOutOfBed;
		transform.position = pos;
		PlayAnimation(ANIM_WALK_S);
		SelectDestination();
	}

	protected override void PathStopped()
	{
		base.PathStopped();
		SelectDestination();
	}
	
	/// <summary>
	/// Picks a random active visitable object other than the current one; with none it keeps the
	/// old destination, or tries again shortly when it has none.
	/// </summary>
	void SelectDestination()
	{
		HospitalManager hm = HospitalManager.instance;
		if (hm != null)
		{
			VisitableObject visitableObject = currentDestination;
			List<VisitableObject> visitableObjects = hm.VisitableObjects;
			// Checked first so the random loop below cannot spin forever when the only candidates
			// are the current destination or inactive objects; with none, visitableObject keeps
			// the current destination.
			bool hasOther = visitableObjects.Exists(v => v != null && v != currentDestination && v.gameObject.active);
			do
			{
				if (hasOther)
				{
					visitableObject = visitableObjects[UnityEngine.Random.Range(0, visitableObjects.Count)];
				}
				else
				{
					break;
				}
			} while (visitableObject == currentDestination || !visitableObject.gameObject.active);
	
			// With no current destination, it retries after 0.2 s. With a current destination but
			// no other candidate, it paths again to that same object.
			if (visitableObject == null)
			{
				Invoke("SelectDestination", 0.2f);
				return;
			}
			currentDestination = visitableObject;
			PathingPad pad = visitableObject.FindClosestPathPad(transform.position);
			float dist = Vector3.Distance(transform.position, pad.transform.position);
			// Already within 20 units of the pad, it picks again after 0.2 s instead of walking.
			if (dist <= 20f)
			{
				Invoke("SelectDestination", 0.2f);
			}
			else
			{
				WalkTo(pad.transform);
			}
		}
	}

	void ActOnObject(GameObject who)
	{
		if (Vector3.Distance(transform.position, who.transform.position) <= distanceToKill)
		{
			// Kill is delayed by timeForMatchFlick while the spawned match travels to the mummy.
			// Out of range, the acting object is told to walk to the mummy instead.
			Invoke("Kill", timeForMatchFlick);
			if (burningMatchPrefab != null)
			{
				GameObject match = Instantiate(burningMatchPrefab, who.transform.position, Quaternion.identity) as GameObject;
				TravelToTransform ttt = match.GetComponent<TravelToTransform>();
				ttt.target = transform;
			}
			who.SendMessage("ActOnObjectComplete", gameObject);
		}
		else
		{
			who.SendMessage("GoTo", gameObject);
		}
	}

	public void Kill()
	{
		SortPoint sortPoint = GetComponent<SortPoint>();
		SortPointManager.instance.RemoveSortPoint(sortPoint);
		killed = true;
		path.Stop(true);
		CancelInvoke("SelectDestination");
		CancelInvoke("PointPenalty");
		StopWalkAudio();
		sprite.PlayAnim("die");

		if (dieAudioSource != null)
		{
			dieAudioSource.Play();
		}

		if (OnMummyKilled != null)
		{
			OnMummyKilled(this);
		}
	}

	private void PointPenalty()
	{
		// Truncated each tick while the float keeps growing. With 10 and 1.5 the deductions are
		// 10, 15, 22, 33, 50, 75, so 33 and 50 show Good and 75 Great.
		int amount = (int)pointPenalty;
		hm.Points -= amount;
		pointPenalty *= pointPenaltyMultiplier;
		
		FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Negative, FloatyFeedbackManager.TypeEnum.Points, gameObject, gameObject);
		if (ff != null)
		{
			ff.SetText(amount.ToString());
			FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			if (amount > 50)
			{
				power = FloatyFeedback.PowerEnum.Great;
			}
			else if (amount > 25)
			{
				power = FloatyFeedback.PowerEnum.Good;
			}
			ff.Power = power;
		}
	}
}
