/*
 * Keeps one scanner object per bed with a pending diagnosis order, driven by three order events
 * from a DiagnosisMachine. An added order spawns a scanner above the bed. A completed order stops
 * the scanner for a prepared bed. A removed order stops every scanner whose bed no longer has an
 * order. The scanners list is the shared record of which beds already have one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MRIMachine : MonoBehaviour {
    private GameObject mriScannerPrefab;
    private List<MRIScanner> scanners = new List<MRIScanner>(16);

    private void Awake() {
        mriScannerPrefab = PrefabManager.instance.Find("mri-scanner");
    }

    private void OnDiagnosisOrderAdded(DiagnosisMachine machine) {
        Bed candidateBed = null;

        // Each pass overwrites candidateBed, so only the last order decides: with orders for beds
        // A then B, B is chosen if it has no scanner, and nothing spawns if B already has one,
        // even when A is free.
        foreach (var prescription in machine.Orders) {
            candidateBed = prescription.bed;
            foreach (var scanner in this.scanners) {
                if (scanner.Bed == candidateBed) {
                    candidateBed = null;
                    break;
                }
            }
        }

        if (candidateBed != null) {
            Vector3 spawnPosition = candidateBed.transform.position;
            // The scanner spawns 2 units above the bed origin.
            spawnPosition.y += 2f;

            GameObject scannerInstance = Instantiate(mriScannerPrefab, spawnPosition, Quaternion.identity) as GameObject;
            MRIScanner scanner = scannerInstance.GetComponent<MRIScanner>();
            
            scanner.Bed = candidateBed;
            scanners.Add(scanner);

            scanner.Bed.BroadcastMessage("OnDiagnosisMachineStarted");
        } else if(Application.isEditor) {
            Debug.LogWarning("unable to determine what bed to spawn the xray scanner on");
        }
    }

    private void OnDiagnosisOrderCompleted(DiagnosisMachine machine) {
        MRIScanner scanner = null;

        // Takes the first scanner matching any prepared bed, checking prescriptions in order; at
        // most one scanner is stopped per call.
        foreach (var prescription in machine.PreparedPrescriptions) {
            if (scanner == null) {
                foreach (var s in scanners) {
                    if (s.Bed == prescription.bed) {
                        scanner = s;
                        break;
                    }
                }
            }
        }

        if (scanner != null) {
            scanner.Bed.BroadcastMessage("OnDiagnosisMachineFinished");
            scanner.Stop();
            scanners.Remove(scanner);
        }
    }

    // called when an x-ray order was removed from the pad (tap to remove)
    private void OnDiagnosisOrderRemoved(DiagnosisMachine machine) {
        List<Bed> orderedBeds = new List<Bed>(8);
        foreach (var prescription in machine.Orders) {
            orderedBeds.Add(prescription.bed);
        }

        // Matches are collected first and removed afterwards, because removing from scanners
        // inside its own foreach would throw.
        var removableScanners = new List<MRIScanner>(4);
        foreach (var scanner in scanners) {
            bool bedHasOrder = false;
            foreach (var bed in orderedBeds) {
                if (scanner.Bed == bed) {
                    bedHasOrder = true;
                    break;
                }
            }

            if (!bedHasOrder) {
                removableScanners.Add(scanner);
            }
        }
        
        foreach (var scanner in removableScanners) {
          scanner.Bed.BroadcastMessage("OnDiagnosisMachineFinished");
          scanner.Stop();
          scanners.Remove(scanner);
        }
    }
}
