/*
 * Diagnosis machine that reacts only to patients with id "tourette": it pulsates when one is put
 * in a bed, accepts the Doctor only while such a patient is sick in some bed, and on completion
 * messages every sick one.
 */
using UnityEngine;

public class LobotomizerMachine : DiagnosisMachine {

	/// <summary>
	/// The subscription to the static bed event is paired with its removal in OnDisable, so a
	/// disabled machine stops reacting.
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
		Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
	}

	protected override void OnDisable() {
		base.OnDisable();
		Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
	}
	
	void HandlePatientOnPatientPlacedInBed (Patient patient, Bed bed) {
		if(patient.id == "tourette") {
			Pulsate();
		}
	}
		
	public override bool IsInteractable (Player requester){
		if(requester is Doctor) {
			foreach(Bed bed in HospitalManager.instance.Beds) {
				if(bed.Occupant != null) {
					if(bed.Occupant.id == "tourette" && bed.Occupant.State == Patient.StateEnum.Sick) {
						return true;
					}
				}			
			}
		}
		return false;
	}
	
	public override bool HasPreparedPrescriptions {
		get { return true; }
	}
	
	protected override void Done() {
		base.Done();
		
		sprite.PlayAnim(0);
		
		foreach(Bed bed in HospitalManager.instance.Beds) {
				if(bed.Occupant != null) {
					if(bed.Occupant.id == "tourette" && bed.Occupant.State == Patient.StateEnum.Sick) {
						bed.Occupant.SendMessage("OnLobotomizerUsed");
					}
				}		
			}
	
	}
	
	protected override void ActOnObject(GameObject who){
		base.ActOnObject(who);
		
		sprite.PlayAnim(ANIM_RUN);
	}
	
	/// <summary>
	/// Empty override that does not call base, so the base class per-frame work does not run for
	/// this machine.
	/// </summary>
	protected override void Update () {
		//disable the pulsate
	}
}
