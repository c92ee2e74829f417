/*
 * Scenario in which any patient death loses and the end of the day wins. Spawned sunburn patients
 * get a 0.5 health threshold, and burned patients have the mummy effect turned off. Initialize
 * attaches the handlers and Cleanup must remove them.
 */
using UnityEngine;

public class ScenarioConflagration : ScenarioDriver 
{	
	public override void Initialize()
	{
		if (Application.isEditor)
		{
			Debug.Log("initializing: ScenarioConflagration");
		}
		
		base.Initialize();
		
		Patient.OnPatientDied 			+= HandlePatientOnPatientDied;
		WaitingRoom.OnPatientSpawned	+= HandleWaitingRoomOnPatientSpawned;
	}

	public override void Cleanup()
	{
		Patient.OnPatientDied -= HandlePatientOnPatientDied;
		WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
	}
	
	public override void Drive() {}
	
	protected override bool OnStep (int step)
	{
		return true;
	}
	
	private void Done()
	{
		Stop();
		CleanScene();
	}

	private void HandleWaitingRoomOnPatientSpawned (Patient patient)
	{
		// Patients with any other id pass through unchanged.
		if (patient.id == "sunburn")
		{	// set low growl
			PatientSunburn sunburn = patient.GetComponent<PatientSunburn>();
			sunburn.healthThreshold = 0.5f;
		}
		else if (patient.id == "burned")
		{	// turn off the mummy effect
			PatientBurned burned = patient.GetComponent<PatientBurned>();
			burned.enableMummy = false;
		}
			
	}

	private void 
	HandlePatientOnPatientDied (Patient patient)
	{
		// Done stops the scenario and cleans the scene before the loss is reported.
		Done();
		Lose(scenario.lostResult);
	}
	
	protected override void HandleDayManagerOnDayEnded (DayManager dayManager)
	{
		base.HandleDayManagerOnDayEnded (dayManager);
		// The base day-end handling runs first, then the scenario stops and reports the win.
		Done();
		Win(scenario.wonResult);
	}
}
