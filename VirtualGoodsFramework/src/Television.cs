/*
 * Acts as a timed room buff. Interacting turns the set on, shows a random screen animation and
 * buffs every living, unhealed bed occupant in the room, and Off runs automatically after
 * effectDuration seconds to undo it. While the set is on, patients newly placed in a bed of the
 * same room are buffed too, through the static placement event subscribed in OnEnable. Buffing
 * raises mood and masks mood decay; in a room with id splendid it also scales illness damage and
 * the first medicine's heal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Television : PhysicalObject
{
	public PackedSprite screenSprite;

	public AudioSource offAudioSource;

	public float effectDuration = 15f;

	public float moodSwingWhenTurnedOn = 0.15f;

	public float moodSwingWhenTurnedOff = 0.05f;

	public float splendidDamageAmountBuff = 0.85f;

	public float splendidHealAmountBuff = 1.1f;

	private bool on;

	private void OnEnable()
	{
		Patient.OnPatientPlacedInBed += this.HandlePatientOnPatientPlacedInBed;
	}

	private void OnDisable()
	{
		Patient.OnPatientPlacedInBed -= this.HandlePatientOnPatientPlacedInBed;
	}

	protected override void ObjectInteracted(GameObject who)
	{
		this.On();
	}

	public void On()
	{
		// Calling On while the set is already on does nothing, so it neither buffs patients again
		// nor restarts the off timer.
		if (!this.on)
		{
			this.on = true;
			this.screenSprite.renderer.enabled = true;
			((AutoSpriteBase)this.screenSprite).PlayAnim(UnityEngine.Random.Range(0, this.screenSprite.textureAnimations.Length));
			List<PhysicalObject> objectsInRoom = base.Room.ObjectsInRoom;
			using (List<PhysicalObject>.Enumerator enumerator = objectsInRoom.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PhysicalObject physicalObject = enumerator.Current;
					if (physicalObject is Bed)
					{
						Bed bed = physicalObject as Bed;
						Patient occupant = bed.Occupant;
						if (!(occupant == null) && !occupant.IsDead && !occupant.IsHealed)
						{
							this.BuffPatient(occupant);
						}
					}
				}
			}
			base.Invoke("Off", this.effectDuration);
		}
	}

	public void Off()
	{
		if (this.on)
		{
			this.on = false;
			this.screenSprite.renderer.enabled = false;
			List<PhysicalObject> objectsInRoom = base.Room.ObjectsInRoom;
			using (List<PhysicalObject>.Enumerator enumerator = objectsInRoom.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PhysicalObject physicalObject = enumerator.Current;
					if (physicalObject is Bed)
					{
						Bed bed = physicalObject as Bed;
						Patient occupant = bed.Occupant;
						// Only patients still alive and unhealed at switch-off are unbuffed and
						// lose moodSwingWhenTurnedOff of mood.
						if (!(occupant == null) && !occupant.IsDead && !occupant.IsHealed)
						{
							this.UnBuffPatient(occupant);
						}
					}
				}
			}
			if (this.offAudioSource)
			{
				this.offAudioSource.Play();
			}
		}
	}

	private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
	{
		if (this.on && bed.Room == base.Room)
		{
			this.BuffPatient(patient);
		}
	}

	private void BuffPatient(Patient patient)
	{
		patient.IncreaseMood(this.moodSwingWhenTurnedOn);
		patient.maskMoodDecay = true;
		if (patient.Bed.Room.id == "splendid")
		{
			// With the defaults 0.85 and 1.1, a damage of 0.2 becomes 0.17 and a heal of 0.1
			// becomes 0.11 while the set is on.
			patient.illness.damage *= this.splendidDamageAmountBuff;
			patient.medicine[0].periodicHealAmount *= this.splendidHealAmountBuff;
		}
	}

	private void UnBuffPatient(Patient patient)
	{
		patient.maskMoodDecay = false;
		if (patient.State != Patient.StateEnum.Healed)
		{
			patient.DecreaseMood(this.moodSwingWhenTurnedOff);
		}
		if (patient.Bed.Room.id == "splendid")
		{
			// This divides by the buff amounts, so one on and off cycle returns damage and heal
			// amounts to their first values.
			patient.illness.damage /= this.splendidDamageAmountBuff;
			patient.medicine[0].periodicHealAmount /= this.splendidHealAmountBuff;
		}
	}
}
