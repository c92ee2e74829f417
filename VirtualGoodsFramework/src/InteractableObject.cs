/*
 * Turns an interaction with a scene object into notifications for the object itself, the doctor,
 * the nurse or both, chosen by the target setting. Interaction fills the shared who list and plays
 * a sound. It then either sends ObjectInteracted to each entry at once or schedules
 * DelayedInteractionNotification, which reads the same list later. When the notified player
 * reports the interaction as accepted, the attached pulser plays a pulse as feedback. The list is
 * cleared at the start of each interaction, so a new interaction before a delayed notification
 * fires replaces that notification's recipients.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractableObject : MonoBehaviour
{
	public enum Target
	{
		Self,
		Doctor,
		Nurse,
		DoctorAndNurse,
		SelfThenDoctor,
		SelfThenNurse
	}
	public Target target;
	public float notificationDelay;
	public AudioSource audioSource;

	private TransformScalePulser pulser;
	private bool isHookActivator;
	public bool listenForInteraction = true;

	/// <summary>
	/// Recipients of the latest interaction, kept as a field so the delayed notification can read
	/// it after Interaction returns; the 4 is only an initial capacity.
	/// </summary>
	private List<GameObject> who = new List<GameObject>(4);

	protected virtual void Awake()
	{
		pulser = GetComponent(typeof(TransformScalePulser)) as TransformScalePulser;
		// Objects with a HookActivator stay usable while hooks are active; all others are ignored
		// then, as checked at the top of Interaction.
		isHookActivator = GetComponent(typeof(HookActivator)) != null;
	}

	protected virtual void Interaction()
	{
		// If interceptor is in play, just return
		if (!listenForInteraction
			|| (!isHookActivator && HookManager.instance.HooksAreActive))
		{
			return;
		}

		who.Clear();

		// Get doctor and nurse player references
		GameObject p0 = Doctor.instance.gameObject;
		GameObject p1 = Nurse.instance.gameObject;

		// Set who the interaction applies to.
		switch (target)
		{
		// The Self-then cases put this object first, so it receives ObjectInteracted before the
		// player does.
		case Target.SelfThenDoctor:
			who.Add(gameObject);
			who.Add(p0);
			break;
		case Target.Doctor:
			who.Add(p0);
			break;
		case Target.SelfThenNurse:
			who.Add(gameObject);
			who.Add(p1);
			break;
		case Target.Nurse:
			who.Add(p1);
			break;
		case Target.DoctorAndNurse:
			who.Add(p0);
			who.Add(p1);
			break;
		// Self, and any value not listed above, notifies only this object.
		default:
			who.Add(gameObject);
			break;
		}

		// Call interaction audio
		if (audioSource)
		{
			audioSource.Play();
		}
		else if (audio)
		{
			// Falls back to the component's own audio property when no source is assigned.
			audio.Play();
		}

		// Notify who the interaction applies to.
		bool success = true;
		if (notificationDelay > 0f)
		{
			// With a delay the pulse is left to DelayedInteractionNotification, so it is not
			// played here as well.
			success = false;
			Invoke("DelayedInteractionNotification", notificationDelay);
		}
		else
		{
			Player p;
			foreach (GameObject w in who)
			{
				if (w != null)
				{
					w.SendMessage("ObjectInteracted", gameObject, SendMessageOptions.DontRequireReceiver);

					// For a single-player target, success mirrors whether that player accepted;
					// notifying this object itself leaves success unchanged.
					if ((target == Target.Doctor || target == Target.SelfThenDoctor) && w == p0
						|| (target == Target.Nurse || target == Target.SelfThenNurse) && w == p1)
					{
						p = w.GetComponent(typeof(Player)) as Player;
						success = p.WasLastInteractionAccepted;
					}
					else if (target == Target.DoctorAndNurse)
					{
						if (w == p0 || w == p1)
						{
							p = w.GetComponent(typeof(Player)) as Player;
							// Both players must accept: a single refusal turns success false.
							success &= p.WasLastInteractionAccepted;
						}
					}
				}
			}
		}

		// With a Self target success stays true, so the pulse plays whenever a pulser exists.
		if (success && pulser != null)
		{
			pulser.Pulse();
		}
	}

	/// <summary>
	/// Repeats the immediate notification loop with the list as it stands when the timer fires; the
	/// player references are looked up again at that moment.
	/// </summary>
	private void DelayedInteractionNotification()
	{
		bool success = true;
		Player p;
		GameObject p0 = Doctor.instance.gameObject;
		GameObject p1 = Nurse.instance.gameObject;

		foreach (GameObject w in who)
		{
			if (w != null)
			{
				w.SendMessage("ObjectInteracted", gameObject, SendMessageOptions.DontRequireReceiver);

				if ((target == Target.Doctor || target == Target.SelfThenDoctor) && w == p0
					|| (target == Target.Nurse || target == Target.SelfThenNurse) && w == p1)
				{
					p = w.GetComponent(typeof(Player)) as Player;
					success = p.WasLastInteractionAccepted;
				}
				else if (target == Target.DoctorAndNurse)
				{
					if (w == p0 || w == p1)
					{
						p = w.GetComponent(typeof(Player)) as Player;
						success &= p.WasLastInteractionAccepted;
					}
				}
			}
		}

		if (success && pulser != null)
		{
			pulser.Pulse();
		}
	}
}
