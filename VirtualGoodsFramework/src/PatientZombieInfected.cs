/*
 * When a patient in a bed dies, this waits one second, spawns a zombie patient and, one frame
 * later, transforms the dead patient into it and stops the bed pulsing.
 */
using UnityEngine;
using System.Collections;

public class PatientZombieInfected : MonoBehaviour 
{	
	private void OnPatientDied(Patient patient)
	{
		if (patient.Bed != null)
		{
			StartCoroutine(ConvertToZombiePatient(patient));
		}
	}
	
	private IEnumerator ConvertToZombiePatient(Patient patient)
	{
		yield return new WaitForSeconds(1f);
		Patient zombiePatient = WaitingRoom.instance.SpawnPatientInSpace("zombie", false);
		yield return new WaitForEndOfFrame();
		patient.TransformToNewPatient(zombiePatient);
		patient.Bed.StopPulsate(true);
	}
}
