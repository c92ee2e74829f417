/*
 * Turns a burned patient into a mummy when the cure arrives too long after the patient was placed
 * in bed. One message records the placement time and the cure message compares against it. A
 * coroutine then waits conversionDelay seconds and, if the patient is still Recovering, replaces
 * the patient with a mummy in the same bed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Patient))]
public class PatientBurned : MonoBehaviour 
{
	public bool enableMummy = true;
    public float conversionDelay = 1.0f;
    public float timeToConvertToMummy = 15;
    public float vipConversionMultiplier = 4.0f;
    public GameObject mummyPrefab;

    /// <summary>
    /// Holds Time.time from the latest OnPatientPlacedInBed. It stays zero until that message
    /// arrives, so a cure without a placement is measured from game start.
    /// </summary>
    float whenPlacedInBed;
    Patient patient;

    void Awake()
    {
        patient = GetComponent(typeof(Patient)) as Patient;

        PrefabManager prefabManager = PrefabManager.instance;
		if(prefabManager != null)
            mummyPrefab = prefabManager.Find("mummy");
    }

    void OnPatientPlacedInBed(Patient patient)
    {
        whenPlacedInBed = Time.time;
    }

    void OnPatientGivenCure(Patient patient)
    {
        // The VIP multiplier is written back into the field, so each call for a VIP multiplies it
        // again; with the defaults, 15 becomes 60.
        timeToConvertToMummy = patient.isVip ? timeToConvertToMummy * vipConversionMultiplier : timeToConvertToMummy;
		// Example: a patient placed at 10s and cured at 30s gives 20 >= 15 against the default
		// limit, so conversion starts.
		if (enableMummy && Time.time - whenPlacedInBed >= timeToConvertToMummy)
            ConvertToMummy();
    }

    public void ConvertToMummy()
    {
        StartCoroutine(_ConvertToMummy());
    }

    IEnumerator _ConvertToMummy()
    {
        yield return new WaitForSeconds(conversionDelay);

        // Nothing happens if the patient's state changed away from Recovering during the delay.
        if (patient.State == Patient.StateEnum.Recovering)
        {
            if(Application.isEditor)
                Debug.Log("burned patient altering to mummy!");

            // The mummy takes over the bed through InitializeInBed before the bed is emptied and
            // marked dirty and the patient object is destroyed.
            GameObject mummyGo = GameObject.Instantiate(mummyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Mummy mummy = mummyGo.GetComponent(typeof(Mummy)) as Mummy;
            mummy.InitializeInBed(patient.Bed);
            patient.Bed.MakeEmpty(false);
            patient.Bed.MakeDirty();
            Destroy(patient.gameObject);
        }
    } 
}
