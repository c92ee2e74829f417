/*
 * A wandering zombie that walks between random visitable objects and costs the player points until
 * something kills it. InitializeInBed starts it in a bed with an out-of-bed animation. When that
 * animation completes it gets a collider and begins wandering, and each time a path stops it picks
 * a new destination. ActOnObject has the acting object shoot, or come closer first; Kill then
 * stops movement, penalties and the wander retry, plays the death animation and audio, and the
 * object is destroyed when that animation completes.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(PathFollower))]
[RequireComponent(typeof(Seeker))]
public class Zombie : Walkable
{
	public delegate void ZombieHandler(Zombie zombie);
	
	public static event ZombieHandler OnZombieCreated;
	public static event ZombieHandler OnZombieKilled;

	public float distanceToKill = 128;
	public float timeForFireGun = 1.0f;
	public bool hasPointPenalty = true;
	public float pointPenalty = 10f;
	public float pointPenaltyMultiplier = 1.5f;
	public float pointPenaltyInterval = 5f;
	public float minCharacterAudioPlayDelay = 4f;
	public float maxCharacterAudioPlayDelay = 10f;
	public AudioSource characterAudioSource;
	public AudioSource dieAudioSource;
	
	public Vector3 bedSpawnOffset;
	public Vector3 deltaMoveWhenOutOfBed;
	
	private HospitalManager hm;
	private bool gettingOutOfBed;
	private bool killed;
	private VisitableObject currentDestination;
	
	/// <summary>
	/// The object acting on this zombie, kept so that Kill can notify it.
	/// </summary>
	GameObject who;
	
	public void InitializeInBed(Bed bed)
	{
		hm = HospitalManager.instance;
		Vector3 position = bed.patientHook.position + bedSpawnOffset;
		// The zombie is raised one unit above the hook.
		position.y++;
		transform.position = position;
		
		gettingOutOfBed = true;
		PlayAnimation("outofbed");
		
		if(hasPointPenalty)
		{
			InvokeRepeating("PointPenalty", pointPenaltyInterval, pointPenaltyInterval);
		}
		
		PlayCharacterAudio();
		
		if(OnZombieCreated != null)
		{
			OnZombieCreated(this);
		}
	}
	
	public void PlayCharacterAudio()
	{
		if(characterAudioSource)
		{
			characterAudioSource.Play();
			// Plays the sound again after a random 4 to 10 second gap (by default) for as long as
			// the source is assigned.
			Invoke("PlayCharacterAudio", Random.Range(minCharacterAudioPlayDelay, maxCharacterAudioPlayDelay));
		}
	}
	
	public void InitalizeNotInBed()
	{
		Wander();
	}
	
	protected override void OnAnimationComplete (SpriteBase sprite)
	{
		if(gettingOutOfBed)
		{
			gettingOutOfBed = false;
			// The collider is added only once the zombie is out of bed.
			BoxCollider collider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
			collider.size = new Vector3(64, 0, 100);
			collider.center = new Vector3(0, 0, 40);
			Wander();
		}
		else if(killed)
		{
			Destroy(gameObject);
		}
	}
	
	private void Wander()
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
	
	private void SelectDestination()
	{
		HospitalManager hm = HospitalManager.instance;
		if(hm != null)
		{
			VisitableObject destination = currentDestination;
			List<VisitableObject> pois = hm.VisitableObjects;
			bool hasOther = pois.Exists(poi => poi != null && poi != currentDestination && poi.gameObject.active);
			// If candidates exist but none is active and different from the current one, it
			// retries in 0.2 s instead of looping forever.
			if(pois.Count > 0 && !hasOther)
			{
				Invoke("SelectDestination", 0.2f);
				return;
			}
			
			// Loops until it finds a different, active object; one is known to exist when
			// there are any candidates.
			do 
			{
				pois = hm.VisitableObjects;
				if(pois.Count > 0)
				{
					destination = pois[Random.Range(0, pois.Count)];
				}
				else 
				{
					break;
				}
			}
			while(destination == currentDestination || !destination.gameObject.active);
			
			currentDestination = destination;
			
			PathingPad pad = destination.FindClosestPathPad(this.transform.position);
			// A pad within 20 units counts as already reached, so it chooses again shortly instead
			// of walking.
			if(Vector3.Distance(this.transform.position, pad.transform.position) <= 20.0f)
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
		this.who = who;
		if(Vector3.Distance(this.transform.position, who.transform.position) <= distanceToKill)
		{
			// Within distanceToKill, the other object is asked to shoot, and the zombie dies
			// timeForFireGun seconds later. Otherwise that object is sent toward the zombie.
			who.SendMessage("ShootGun", 2, SendMessageOptions.DontRequireReceiver);
			Invoke("Kill", timeForFireGun);
		}
		else
		{
			who.SendMessage("GoTo", this.gameObject);
		}
	}
	
	public void Kill()
	{
		who.SendMessage("ActOnObjectComplete", this.gameObject);
		SortPointManager.instance.RemoveSortPoint(this.GetComponent<SortPoint>());
		killed = true;
		path.Stop(true);
		CancelInvoke("SelectDestination");
		CancelInvoke("PointPenalty");
		StopWalkAudio();
		sprite.PlayAnim("die");
		
		if(dieAudioSource)
		{
			dieAudioSource.Play();
		}
		
		if(OnZombieKilled != null)
		{
			OnZombieKilled(this);
		}
	}
	
	void PointPenalty()
	{
		// The penalty is truncated, then grows by the multiplier, so the defaults cost 10, 15, 22,
		// 33, 50 and 75. The floaty shows Normal for the first three, Good for 33 and 50, and
		// Great for 75.
		int penalty = (int)pointPenalty;
		hm.Points -= penalty;
		pointPenalty *= pointPenaltyMultiplier;
		FloatyFeedback floaty = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Negative, FloatyFeedbackManager.TypeEnum.Points, this.gameObject, this.gameObject, false);
		if(floaty != null)
		{
			floaty.SetText(penalty.ToString());
			FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			if(penalty > 50)
			{
				power = FloatyFeedback.PowerEnum.Great;
			}
			else if(penalty > 25)
			{
				power = FloatyFeedback.PowerEnum.Good;
			}
			floaty.Power = power;
		}
	}
}
