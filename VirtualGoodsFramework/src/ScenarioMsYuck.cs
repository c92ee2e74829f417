/*
 * Runs a hospital scenario with no waiting-room automation in which poisoned patients are matched
 * against bed colours. Initialize randomizes every BedUpgradeIV, subscribes three static events
 * and shuts the automator down, and Cleanup removes the same three handlers. The spawn handler
 * picks a cloud colour for each poisoned patient and the placement handler compares it with the
 * bed's current colour. Clearing a bed draws a new bed colour. The outcome is decided only when
 * the day ends, by comparing hospital points with the target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenarioMsYuck : ScenarioDriver
{
    const int TARGET_POINTS = 5000;

    public ScenarioMsYuck(){}

    public override void Initialize()
    {
        if (Application.isEditor)
        {
            Debug.Log("initializing: ScenarioMsYuck");
        }

        // this calls CleanScene

        base.Initialize();

        // Randomize all beds
        List<BedUpgradeIV> list = new List<BedUpgradeIV>((BedUpgradeIV[])
                                                    UnityEngine.Object.FindObjectsOfType(typeof(BedUpgradeIV)));

        foreach (BedUpgradeIV b in list)
        {
            // From here on, bed appearance is driven only by this scenario: once here, and again
            // whenever the bed is cleared.
            b.autoRandomizeAppearance=false;
            b.RandomizeAppearance();
        }

        Bed.OnBedCleared +=HandleBedOnBedCleared;
        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        // Static events outlive this instance, so Cleanup must remove each of these handlers.
        Patient.OnPatientPlacedInBed +=HandlePatientOnPatientPlacedInBed;

        WaitingRoomAutomator automator
            = ((WaitingRoom.instance.GetComponent(typeof(WaitingRoomAutomator)))
               as WaitingRoomAutomator);

        // no automation occurs during this scenario
        automator.Annihilate();
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Drive()
    {
    }

    protected override bool OnStep(int step)
    {
        return true;
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Cleanup()
    {
        Bed.OnBedCleared -= HandleBedOnBedCleared;
        WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientPlacedInBed -=HandlePatientOnPatientPlacedInBed;
    }

    private void Done()
    {
        Stop();

        CleanScene();
    }

    //----------------------------------------------------------------------------------------------------------------

    protected override void HandleDayManagerOnDayEnded(DayManager dayManager)
    {
        // The scene is stopped and cleaned before the result is chosen, and exactly one of Win or
        // Lose is called.
        Done();

        if (HospitalManager.instance.Points >= TARGET_POINTS)
        {
            Win (scenario.wonResult);
        }
        else
        {
            Lose (scenario.lostResult);
        }
    }

    //----------------------------------------------------------------------------------------------------------------

    void HandleBedOnBedCleared(Bed bed)
    {
        BedUpgradeIV upgrade
            = bed.GetComponentInChildren<BedUpgradeIV>();

        if (upgrade!=null)
        {
            upgrade.RandomizeAppearance();
        }
    }

    void HandleWaitingRoomOnPatientSpawned(Patient patient)
    {
        if (patient.id=="poisoned")
        {
            PatientPoisoned poisoned = patient.GetComponent<PatientPoisoned>();
            poisoned.RandomizeDefaultCloud();
        }
    }

    void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
    {
        if (patient.id=="poisoned")
        {
            PatientPoisoned poisoned = patient.GetComponent<PatientPoisoned>();
            string cloud = poisoned.CurrentCloudColor;

            BedUpgradeIV upgrade = bed.GetComponentInChildren<BedUpgradeIV>();
            string color = upgrade.CurrentColor;

            // A match cures outright and pays tenfold, e.g. an award of 30 becomes 300; a mismatch
            // keeps the illness but cuts its damage rate to a quarter, e.g. 0.8 becomes 0.2.
            if (cloud == color)
            {
                patient.illness.damage=0;
                patient.pointsAward*=10;
            }
            else
            {
                patient.illness.damageRate*=.25f;
            }
        }
    }
}
