/*
 * Shows the MRI scan renderer while a diagnosis machine runs; when no renderer is assigned, the
 * toggle is skipped.
 */
using UnityEngine;

public class PatientLycanthropy : MonoBehaviour {
	
	public MeshRenderer mriScanRenderer;
	
	void OnDiagnosisMachineStarted()
	{
		if(mriScanRenderer)
            mriScanRenderer.enabled = true;
	}
	
	void OnDiagnosisMachineFinished()
	{
		if(mriScanRenderer)
            mriScanRenderer.enabled = false;
	}
}
