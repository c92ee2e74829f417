/*
 * Shows the x-ray scan renderer while a diagnosis machine runs and hides it again when the machine
 * finishes.
 */
using UnityEngine;

public class PatientBrokenBody : MonoBehaviour {

	public MeshRenderer xrayScanRenderer;
	
	void OnDiagnosisMachineStarted()
	{
		xrayScanRenderer.enabled = true;
	}
	
	void OnDiagnosisMachineFinished()
	{
		xrayScanRenderer.enabled = false;
	}
}
