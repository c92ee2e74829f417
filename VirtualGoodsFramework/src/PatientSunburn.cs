/*
 * Checks the patient's health every secondsPerCheck seconds from Awake. When a living, bedded
 * patient drops to healthThreshold or below, it is put in Limbo and a second later replaced with a
 * force-spawned fire patient, and OnIgnite is raised. A cure stops the checks.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Patient))]
public class PatientSunburn : MonoBehaviour 
{
	public float healthThreshold = 0.25f;
	public float secondsPerCheck = 1.0f;
	
	public delegate void PatientSunburnHandler(Patient patient);
	public static event PatientSunburnHandler OnIgnite;
	
	private Patient patient;
	
	void Awake()
    {
        patient = GetComponent(typeof(Patient)) as Patient;
        InvokeRepeating("CheckHealth", secondsPerCheck, secondsPerCheck);
    }
	
	void OnPatientGivenCure()
	{
		CancelInvoke("CheckHealth");
	}
	
	void CheckHealth()
	{
		if(!patient.IsDead && patient.Bed != null)
		{
            if (patient.Health <= healthThreshold)
			{
                // Checks stop before the conversion so it starts only once; for example, health
                // 0.2 against the default threshold 0.25 triggers it.
                CancelInvoke("CheckHealth");
                patient.State = Patient.StateEnum.Limbo;
                StartCoroutine(ConvertToFirePatient());
            }
		}
	}

    IEnumerator ConvertToFirePatient()
    {
        yield return new WaitForSeconds(1.0f);
        Patient firePatient = WaitingRoom.instance.SpawnPatientInSpaceForced("fire");
        yield return new WaitForEndOfFrame();
        patient.TransformToNewPatient(firePatient);

        // OnIgnite receives the original patient, after it has been transformed into the fire
        // patient.
        if (OnIgnite != null)
            OnIgnite(patient);
    }
}
