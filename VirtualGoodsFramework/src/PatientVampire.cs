/*
 * Vampire patient that releases a bat. After healing it waits timeBeforeBatAttacks seconds, then
 * empties and dirties its bed and sends a bat at a random eligible neighbour, or away when none
 * qualifies. Discharge cancels the wait and lets a bat fly away. Death in a bed triggers the
 * attack at once, while death in a chair removes the patient and lets a bat fly away.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatientVampire : MonoBehaviour {

	public bool enableBatAttack = true;
	public float timeBeforeBatAttacks = 15;
	
	private Patient patient;

	void OnPatientHealed(Patient patient)
	{
		// The patient is stored because the delayed attack reads its bed.
		this.patient = patient;
		Invoke("DetatchBatAndAttack", timeBeforeBatAttacks);
		
		// notify the parent hierarchy that a timed event has begun
		transform.parent.BroadcastMessage("OnTemporalSmartBarEventBegin", timeBeforeBatAttacks, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPatientDischarged(Patient patient)
	{
		this.patient = patient;
		
		// Cancelling the pending attack from healing keeps the discharge to a single bat that only
		// flies away.
		CancelInvoke("DetatchBatAndAttack");
		
		DetatchBatAndFlyAway();
	}
	
	void OnPatientDied(Patient patient)
	{
		if(patient.Bed != null)
        {
            this.patient = patient;

            CancelInvoke("DetatchBatAndAttack");

            DetatchBatAndAttack();
        }
		else if(patient.Chair != null)
        {
            Chair chair = patient.Chair;
            chair.RemovePatient();
            chair.StopPulsate();
			
			// kill patient model on gurney
			Destroy(patient.gameObject);
			
			DetatchBatAndFlyAway();
		}
	}

    public void DetatchBatAndAttack()
    {
        patient.Bed.MakeEmpty(false);
        patient.Bed.MakeDirty();

        GameObject batPrefab = PrefabManager.instance.Find("vampire-bat");
        // The bat spawns at this component's position.
        GameObject batGo = GameObject.Instantiate(batPrefab, transform.position, Quaternion.identity) as GameObject;
        PatientVampireBat bat = batGo.GetComponent<PatientVampireBat>();

        List<Bed> adjacentBeds = patient.Bed.AdjacentBeds;
        if (enableBatAttack && adjacentBeds != null && adjacentBeds.Count > 0)
        {
            List<Bed> attackableBeds = new List<Bed>(adjacentBeds.Count);
            foreach (Bed bed in adjacentBeds)
            {
                Patient occ = bed.Occupant;
				// Other vampires, pregnant patients and mothers are never attacked, and only Sick,
				// CheckedOn or Recovering occupants qualify.
				if(occ != null && occ.id != "vampire" && occ.id != "pregnant" && occ.id != "mommy")
                {
                    if (occ.State == Patient.StateEnum.Sick || occ.State == Patient.StateEnum.CheckedOn || occ.State == Patient.StateEnum.Recovering)
                    {
                        attackableBeds.Add(bed);
                    }
                }
            }

            // A random qualifying bed is attacked. If none qualifies, or bat attacks are disabled,
            // or there are no adjacent beds, the bat flies away.
            if (attackableBeds.Count > 0)
            {
                Bed bedToAttack = attackableBeds[Random.Range(0, attackableBeds.Count)];
                bat.AttackBed(bedToAttack);
            }
            else
                bat.FlyAway();
        }
        else
            bat.FlyAway();
    }

    /// <summary>
    /// Spawns a bat that flies away without touching any bed.
    /// </summary>
    public void DetatchBatAndFlyAway()
    {
        GameObject batPrefab = PrefabManager.instance.Find("vampire-bat");
        GameObject batGo = GameObject.Instantiate(batPrefab, transform.position, Quaternion.identity) as GameObject;
        PatientVampireBat bat = batGo.GetComponent<PatientVampireBat>();
        bat.FlyAway();
    }
}
