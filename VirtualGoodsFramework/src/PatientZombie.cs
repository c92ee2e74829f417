/*
 * Turns a patient into a zombie walker after a countdown unless the patient is checked up first.
 * Start schedules BeginConversion 0.25 s later and raises OnZombieCreated. BeginConversion starts
 * the bed's timer bar and schedules ConvertToZombieWalker. OnCheckedUp cancels that call, clears
 * the doctor's items for the patient, discharges the bed and raises OnZombieKilled.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Patient))]
public class PatientZombie : MonoBehaviour
{
	public delegate void ZombieHandler(PatientZombie zombie);
	public static event ZombieHandler OnZombieCreated;
	public static event ZombieHandler OnZombieKilled;
	
	private Patient patient;

	public string walkerPrefabName;
	public GameObject zombieWalkerPrefab;
	
	public bool enableZombieWalker = true;
	
	public float conversionDelay = 1;
	
	public float timeToConvertToZombieWalker = 15;
	
	private void Awake()
	{			
		patient = GetComponent(typeof(Patient)) as Patient;
		PrefabManager pfMgr = PrefabManager.instance;
		if (pfMgr != null)
		{
			// When a PrefabManager exists, the named lookup replaces whatever prefab was set in
			// the inspector.
			zombieWalkerPrefab = pfMgr.Find(walkerPrefabName);
		}
	}
	
	private void Start()
	{
		Invoke("BeginConversion",0.25f);
		if (OnZombieCreated != null)
		{
			OnZombieCreated(this);
		}
	}
	
	private void BeginConversion()
	{
		transform.parent.BroadcastMessage("OnTemporalSmartBarEventBegin",timeToConvertToZombieWalker,SendMessageOptions.DontRequireReceiver);
		Invoke("ConvertToZombieWalker",timeToConvertToZombieWalker);
	}
	
	private void OnCheckedUp(Patient patient) 
	{
		CancelInvoke("ConvertToZombieWalker");
		Doctor doc = Doctor.instance;
		doc.RemovePocketableItemsForPatient(patient);
		if (!doc.HasPrescriptions)
		{
			foreach (Computer o in Computer.Computers)
			{
				o.StopPulsate();
			}
		}
		patient.Bed.OnPatientDischarged();
		if (OnZombieKilled != null)
		{
			OnZombieKilled(this);
		}
	}
	
	public void ConvertToZombieWalker()
	{
		StartCoroutine(_ConvertToZombieWalker());
	}
	
	private IEnumerator _ConvertToZombieWalker()
	{
		yield return new WaitForSeconds(conversionDelay);
		if (Application.isEditor)
		{
			Debug.Log("zombie patient altering to zombie walker!");
		}
		// InitializeInBed is called while patient.Bed is still set; only after that is the bed
		// emptied, marked dirty, stopped from pulsing, and the patient object destroyed.
		GameObject walkerGo = Instantiate(zombieWalkerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Zombie walker = walkerGo.GetComponent(typeof(Zombie)) as Zombie;
		walker.InitializeInBed(patient.Bed);
		Bed bed = patient.Bed;
		bed.MakeEmpty(false);
		bed.MakeDirty();
		bed.StopPulsate(true);
		Destroy(patient.gameObject);
	}
}
