/*
 * Slime blob patient that, once placed in a bed, fires a projectile at a random adjacent bed every
 * 1 to 5 seconds by default while Sick or CheckedOn. Each Fire reschedules itself, and the cure
 * cancels the pending shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatientSlimeBlob : MonoBehaviour {
	
	public GameObject projectilePrefab;
	
	public float projectileRateMin = 1.0f;
	public float projectileRateMax = 5.0f;
	
	private Patient patient;
	
	void Awake()
	{
		patient = GetComponent<Patient>();
	}

    void OnPatientPlacedInBed(Patient patient)
    {
        Invoke("Fire", Random.Range(projectileRateMin, projectileRateMax));
    }

    void OnPatientGivenCure(Patient patient)
    {
        CancelInvoke("Fire");
    }
	
	void Fire()
	{
		// Outside Sick and CheckedOn no shot is fired and nothing is rescheduled, which ends the
		// cycle.
		if(patient.State == Patient.StateEnum.Sick || patient.State == Patient.StateEnum.CheckedOn)
		{
            List<Bed> adjacentBeds = patient.Bed.AdjacentBeds;
			if(adjacentBeds != null && adjacentBeds.Count > 0)
			{
                // One adjacent bed is picked at random. If it is empty or its occupant is dead,
                // this shot is skipped rather than retried on another bed.
                Bed bed = adjacentBeds[Random.Range(0, adjacentBeds.Count)];
                if (bed.IsFull && !bed.Occupant.IsDead)
                {
                    // The projectile starts at the prefab's own position and ProjectToBed sends it
                    // at the chosen bed.
                    GameObject projectileGo = GameObject.Instantiate(projectilePrefab, projectilePrefab.transform.position, Quaternion.identity) as GameObject;
                    SlimeBlobProjectile projectile = projectileGo.GetComponent<SlimeBlobProjectile>();
                    projectile.ProjectToBed(bed);
                }
			}
			Invoke("Fire", Random.Range(projectileRateMin, projectileRateMax));
		}		
	}
}
