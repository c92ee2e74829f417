/*
 * Keeps one spawned x-ray scanner per bed in step with a diagnosis machine's order list. When an
 * order is added, a scanner is spawned above the bed of the last order unless that bed already has
 * one. When an order completes or disappears, the matching scanner is told to stop and is dropped
 * from the list. The bed hears of both changes through broadcast messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class XRayMachine : MonoBehaviour
{
	private GameObject xrayScannerPrefab;
	private List<XRayScanner> scanners = new List<XRayScanner>(16);
	
	void Awake()
	{
		xrayScannerPrefab = PrefabManager.instance.Find("xray-scanner");
	}
	
	void OnDiagnosisOrderAdded(DiagnosisMachine machine)
	{
		Bed bed = null;
		// Only the last order decides: bed ends as that order's bed, or null if a scanner already
		// covers it.
		foreach(PocketableItem item in machine.Orders)
		{
			bed = item.bed;
			foreach(XRayScanner scanner in scanners)
			{
				if(scanner.Bed == bed)
				{
					bed = null;
					break;
				}
			}
		}
		
		if(bed != null)
		{
			Vector3 location = bed.transform.position;
			// The scanner is placed two units above the bed.
			location.y += 2.0f;
			GameObject go = Instantiate(xrayScannerPrefab, location, Quaternion.identity) as GameObject;
			XRayScanner scanner = go.GetComponent<XRayScanner>();
			scanner.Bed = bed;
			scanners.Add(scanner);
			scanner.Bed.BroadcastMessage("OnDiagnosisMachineStarted");
		}
		else if(Application.isEditor)
		{
			Debug.LogWarning("unable to determine what bed to spawn the xray scanner on");
		}
	}
	
	void OnDiagnosisOrderCompleted(DiagnosisMachine machine)
	{
		XRayScanner scanner = null;
		foreach(PocketableItem item in machine.PreparedPrescriptions)
		{
			// Once a scanner is found, later prescriptions are not checked, so each completion
			// stops at most one scanner.
			if(scanner == null)
			{
				foreach(XRayScanner s in scanners)
				{
					if(s.Bed == item.bed)
					{
						scanner = s;
						break;
					}
				}
			}
		}
		
		if(scanner != null)
		{
			scanner.Bed.BroadcastMessage("OnDiagnosisMachineFinished");
			scanner.Stop();
			scanners.Remove(scanner);
		}

	}
	
	void OnDiagnosisOrderRemoved(DiagnosisMachine machine)
	{
		List<Bed> beds = new List<Bed>(8);
		foreach(PocketableItem item in machine.Orders)
		{
			beds.Add(item.bed);
		}
		
		// Scanners to stop are collected first because Remove cannot be called on the list while
		// it is being iterated.
		List<XRayScanner> toBeDestroyed = new List<XRayScanner>(4);
		foreach(XRayScanner scanner in scanners)
		{
			bool foundIt = false;
			foreach(Bed bed in beds)
			{
				if(scanner.Bed == bed)
				{
					foundIt = true;
					break;
				}
			}
			
			if(!foundIt)
			{
				toBeDestroyed.Add(scanner);
			}
		}
		
		foreach(XRayScanner scanner in toBeDestroyed)
		{
			scanner.Bed.BroadcastMessage("OnDiagnosisMachineFinished");
			scanner.Stop();
			scanners.Remove(scanner);
		}
	}
	
}
