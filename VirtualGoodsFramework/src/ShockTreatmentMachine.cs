/*
 * Zaps patients in this machine's room. When it is activated, each bed occupant that is shockable
 * and Sick or CheckedOn gets a lightning effect aimed at it, a mood drop and a treatment-on call.
 * The spawned bolts and affected patients are kept in lists. StopEmitting runs on a timer after
 * emitTime seconds and uses those lists to destroy the effects, switch the treatment off for the
 * same patients and reset isEmitting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShockTreatmentMachine : Machine
{
	public AudioSource audioSource;

	public GameObject lightningEffectPrefab;

	private bool isEmitting;

	private List<LightningBolt> bolts = new List<LightningBolt>(8);

	private List<Patient> patients = new List<Patient>(8);

	public Vector3 offset = Vector3.zero;

	public float emitTime = 5f;

	public float moodReduction = 0.25f;

	protected override void Awake()
	{
		base.Awake();
		this.lightningEffectPrefab = PrefabManager.instance.Find("lightningemitter");
	}

	public override bool IsInteractable(Player requester)
	{
		return !this.isEmitting;
	}

	protected override void ActOnObject(GameObject who)
	{
		base.ActOnObject(who);
		if (this.isEmitting)
		{
			return;
		}
		this.isEmitting = false;
		foreach (PhysicalObject physicalObject in base.Room.ObjectsInRoom)
		{
			if (physicalObject is Bed)
			{
				Bed bed = (Bed)physicalObject;
				Patient occupant = bed.Occupant;
				if (!(occupant == null) && occupant.shockable && (occupant.State == Patient.StateEnum.Sick || occupant.State == Patient.StateEnum.CheckedOn))
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.lightningEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					gameObject.transform.parent = base.transform;
					gameObject.transform.localPosition = this.offset;
					LightningBolt lightningBolt = gameObject.GetComponent(typeof(LightningBolt)) as LightningBolt;
					lightningBolt.target = occupant.transform;
					this.bolts.Add(lightningBolt);
					occupant.OnShockTreatmentApplied(true);
					occupant.DecreaseMood(this.moodReduction);
					this.patients.Add(occupant);
					this.isEmitting = true;
				}
			}
		}
		// isEmitting becomes true only when at least one patient qualified; a room with no
		// qualifying patient plays no sound or animation and schedules no stop.
		if (this.isEmitting)
		{
			this.audioSource.Play();
			this.sprite.PlayAnim(0);
			base.Invoke("StopEmitting", this.emitTime);
		}
	}

	private void StopEmitting()
	{
		foreach (LightningBolt lightningBolt in this.bolts)
		{
			// Unity's overloaded bool check skips bolts whose GameObject has already been
			// destroyed.
			if (lightningBolt)
			{
				UnityEngine.Object.Destroy(lightningBolt.gameObject);
			}
		}
		this.bolts.Clear();
		this.sprite.StopAnim();
		foreach (Patient patient in this.patients)
		{
			patient.OnShockTreatmentApplied(false);
		}
		this.patients.Clear();
		this.audioSource.Stop();
		this.isEmitting = false;
	}
}
