/*
 * Grills the chicken patient for a set time. StartToGrill reports a checkup, drives the bed's
 * progress bar and schedules DoneGrilling to report the cure; StopGrilling cancels both.
 */
using UnityEngine;

[RequireComponent(typeof(Patient))]
public class GrillChicken : MonoBehaviour 
{
	private Patient patient;
	
	private void Awake()
	{
		patient = GetComponent<Patient>();
	}		
	
	public void StartToGrill(float grillTime) 
	{
		patient.OnDoctorCheckedUp();
		
		// The method name string must match DoneGrilling exactly, because StopGrilling cancels the
		// pending call by that same name.
		Invoke("DoneGrilling", grillTime);

		TemporalProgressBar tpb = patient.Bed.GetComponentInChildren<TemporalProgressBar>();
		tpb.StartProgress(grillTime);		
	}
	
	private void DoneGrilling()
	{
		patient.OnCureApplied();
	}
	
	public void StopGrilling()
	{
		CancelInvoke("DoneGrilling");
		
		TemporalProgressBar tpb = patient.Bed.GetComponentInChildren<TemporalProgressBar>();
		tpb.Cancel();
	}
}
