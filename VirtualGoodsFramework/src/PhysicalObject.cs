/*
 * Base behaviour for placeable hospital objects: it indexes act animations by id, finds the room
 * whose hooks include the object's hook, and wraps an attached pulser. The room lookup runs in
 * Start and again lazily from Room while no room has been found. Subclasses override ActAnimation,
 * IsInteractable, IsRemoveable, Remove and the interaction steps ObjectInteracted, ActOnObject and
 * Done. The base versions return defaults, do nothing, or start and stop the visit sound.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PhysicalObject : MonoBehaviour
{
	public Def.TierEnum tier;
	public AudioSource visitAudioSource;
	public bool stopVisitAudioWhenDone;
	/// <summary>
	/// Action animations should also use the following by default:
	/// LA pre: "use_n"
	/// LA: "use_n_loop"
	/// LA post: "use_n_end"
	/// RA pre: "use_n_right"
	/// RA: "use_n_right_loop"
	/// RA post: "use_n_right_end"
	/// 
	/// Doctor-only has a prefix "doctor_" and nurse-only has prefix "nurse_".
	/// </summary>
	public ActAnimation[] actAnimations;
	
	protected Dictionary<string, ActAnimation> actAnimationTable = 
		new Dictionary<string, ActAnimation>(8);

	protected TransformScalePulser pulser;
	
	/// <summary>
	/// Shared fallback returned by ActAnimation, using the unprefixed use_n names.
	/// </summary>
	private static ActAnimation defaultActAnimation;
	
	private HookableObject hookableObject;
	private Nurse nurse;
	private Doctor doctor;
	protected HospitalManager hm;
	private Room room;
	
	static PhysicalObject()
	{
		defaultActAnimation = new ActAnimation();
		defaultActAnimation.id = "default";
		defaultActAnimation.start = "use_n";
		defaultActAnimation.loop = "use_n_loop";
		defaultActAnimation.end = "use_n_end";
	}

	protected virtual void Awake()
	{
		pulser = GetComponent(typeof(TransformScalePulser)) as TransformScalePulser;
		hookableObject = GetComponent(typeof(HookableObject)) as HookableObject;

		foreach(ActAnimation actAnim in actAnimations)
		{
			// Dictionary.Add throws on a repeated key, so each entry in actAnimations needs a
			// distinct id.
			actAnimationTable.Add(actAnim.id, actAnim);
		}
		
		hm = HospitalManager.instance;
	}

	protected virtual void Start()
	{
		DetermineRoom();
	}
	
	private void DetermineRoom()
	{
		// Without a manager or a HookableObject, room stays null.
		if(hm != null && hookableObject != null)
		{
			foreach(Room r in hm.Rooms)
			{
				foreach(Hook h in r.hooks)
				{
					if(h.id == hookableObject.HookId)
					{
						room = r;
						// This break exits only the inner loop; the outer loop keeps scanning
						// rooms, so a later room holding the same hook id wins.
						break;
					}
				}
			}
		}
	}
	
	public virtual bool IsRemoveable
	{
		get
		{
			return true;
		}
	}
	
	public virtual void Remove()
	{
	}
	
	protected Nurse Nurse
	{
		get
		{
			// Cached on first use; Unity's null check also fetches the instance again once the
			// cached object is destroyed.
			if(nurse == null)
			{
				nurse = Nurse.instance;
			}
			return nurse;
		}
	}
	
	protected Doctor Doctor
	{
		get
		{
			if(doctor == null)
			{
				doctor = Doctor.instance;
			}
			return doctor;
		}
	}
		
	public string HookId
	{
		get
		{
			if(hookableObject != null)
			{
				return hookableObject.HookId;
			}

			// Empty when no HookableObject is attached.
			return string.Empty;
		}
	}
	
	public Hook Hook
	{
		get
		{
			if(hookableObject != null)
			{
				return hookableObject.GetHook();
			}
			return null;
		}
	}
	
	public void Pulsate()
	{
		// Without a manager the object always pulses; otherwise it pulses only in the Full mode.
		// PulsateForce ignores the mode.
		if(hm == null || (hm != null && hm.objectPulsateMode == HospitalManager.PulsateMode.Full))
		{
			pulser.Pulsate();
		}
	}
	
	public void PulsateForce()
	{
		pulser.Pulsate();
	}
	
	public virtual void StopPulsate()
	{
		pulser.StopPulsate();
	}
	
	public bool IsPulsating
	{
		get
		{
			return pulser.IsPulsating;
		}
	}

	public virtual ActAnimation ActAnimation(PathingPad pathingPad, Player who)
	{
		return defaultActAnimation;
	}
	
	public virtual bool IsInteractable(Player requester)
	{
		return true;
	}

	protected virtual void ObjectInteracted(GameObject who)
	{
	}
	
	protected virtual void ActOnObject(GameObject who)
	{
		if(visitAudioSource)
		{
			visitAudioSource.Play();
		}
	}
	
	protected virtual void Done()
	{
		// Stops the sound only when configured to and still playing.
		if(stopVisitAudioWhenDone && visitAudioSource && visitAudioSource.isPlaying)
		{
			visitAudioSource.Stop();
		}
	}
	
	public Room Room
	{
		get
		{
			// Retries the lookup while no room has been found, so a hook id that matches only
			// later is still picked up.
			if(room == null) // lazy init
			{
				DetermineRoom();
			}

			return room;
		}
	}
}
