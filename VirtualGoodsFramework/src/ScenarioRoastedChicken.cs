/*
 * Runs a scenario in which chickenpox patients must be healed through gifts, while ulcer patients
 * in adjacent beds set them grilling. Initialize reads the heal target, subscribes six static
 * events, disables waiting-room automation and shows the remaining count; Cleanup removes the same
 * six handlers. Placing a chickenpox patient locks its bed into gift-only mode, and healing, death
 * or clearing the bed unlocks it again. At day end the player wins only with both enough healed
 * chickenpox patients and enough points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenarioRoastedChicken : ScenarioDriver
{
    const int TARGET_POINTS = 5000;

    /// <summary>
    /// Number of chickenpox heals needed; it is replaced by scenario.data when that string is
    /// non-empty.
    /// </summary>
    private int target = 10;
    private int successCounter;
    private ScenarioCounterUI counterUI;
    /// <summary>
    /// Seconds passed to each GrillChicken.StartToGrill call.
    /// </summary>
    private float grillTime = 10f;

    public ScenarioRoastedChicken(){}

    public override void Initialize()
    {
        // this calls CleanScene
        if (Application.isEditor)
        {
            Debug.Log("initializing: ScenarioRoastedChicken");
        }

        base.Initialize();

       if (scenario.data.Length>0)
       {
           // scenario.data must hold a decimal integer here, since Convert.ToInt32 throws on any
           // other text.
           target = Convert.ToInt32(scenario.data);
       }

        Patient.OnPatientPlacedInBed +=HandlePatientOnPatientPlacedInBed;
        Patient.OnPatientHealed +=HandlePatientOnPatientHealed;
        Patient.OnPatientDied +=HandlePatientOnPatientDied;
        Bed.OnBedGivenGift +=HandleBedOnBedGivenGift;
        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        Bed.OnBedCleared +=HandleBedOnBedCleared;

        WaitingRoomAutomator automator
            = ((WaitingRoom.instance.GetComponent(typeof(WaitingRoomAutomator)))
               as WaitingRoomAutomator);

        // no automation occurs during this scenario
        automator.Annihilate();

        counterUI
            = (ScenarioCounterUI) UnityEngine.Object.FindObjectOfType(typeof(ScenarioCounterUI));

        // Shown before any heal, so the counter starts at the full target, e.g. 10.
        counterUI.counterText.Text =   target.ToString();
    }

    public override void Begin()
    {
        base.Begin();

        counterUI.Show();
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
        Patient.OnPatientPlacedInBed -=HandlePatientOnPatientPlacedInBed;
        Patient.OnPatientHealed -=HandlePatientOnPatientHealed;
        Patient.OnPatientDied -=HandlePatientOnPatientDied;
        Bed.OnBedGivenGift -=HandleBedOnBedGivenGift;
        WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
        Bed.OnBedCleared -=HandleBedOnBedCleared;
    }

    private void Done()
    {
        Stop();

        CleanScene();
    }

    //----------------------------------------------------------------------------------------------------------------

    void HandleWaitingRoomOnPatientSpawned(Patient patient)
    {
        if (patient.id=="chickenpox")
        {
            // Both illnesses hit harder up front but progress at half speed, e.g. chickenpox
            // damage 0.1 and rate 0.02 become 0.2 and 0.01; an ulcer's damage is tripled instead.
            patient.illness.damageRate /= 2;
            patient.illness.damage *= 2;
        }
        else
        if (patient.id=="ulcer")
        {
            patient.illness.damageRate /= 2;
            patient.illness.damage *= 3;
        }
    }

    void HandleBedOnBedGivenGift(Bed bed)
    {
        // this will happen only when a gift is given

        // chicken pox patient awards double points for gifts

        if (!bed.Occupant.IsDead &&
            bed.Occupant.id=="chickenpox" &&
            bed.Occupant.pointsAward<20)
        {
            bed.Occupant.pointsAward *= 2;
        }
    }

    void HandlePatientOnPatientHealed(Patient patient)
    {
        // chicken pox healed, count it

        if (patient.id=="chickenpox")
        {
            Bed bed = patient.Bed;
            // Undoes the gift-only lock set when this patient was placed, so the bed can be
            // discharged and queued for the doctor again.
            bed.DischargeDisabled = false;
            bed.ForceAcceptGift = false;
            bed.DoctorQueable = true;

            successCounter++;

            int remaining = target - successCounter;

            // The displayed remaining count is clamped at zero, e.g. with a target of 10 the
            // eleventh heal still shows 0.
            if (remaining>0)
            {
                counterUI.counterText.Text =   remaining.ToString();
            }
            else
            {
                counterUI.counterText.Text =   "0";
            }
        }
    }

    void HandlePatientOnPatientDied(Patient patient)
    {
        // chicken pox died, stop weird cooking

        if (patient.id=="chickenpox")
        {
            GrillChicken grill = patient.GetComponent<GrillChicken>();

            // Only patients given a grill by the placement handler carry this component; Unity's
            // bool conversion on the result skips the rest.
            if (grill)
            {
                grill.StopGrilling();
            }

            Bed bed = patient.Bed;
            bed.DischargeDisabled = false;
            bed.ForceAcceptGift = false;
            bed.DoctorQueable = true;
        }
    }

    void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
    {
        // check for COMPLETELY RANDOM CHICKEN COOKING
        // ulcer triggers chicken pox to catch fire

        // ulcer in bed near chicken pox

        if (patient.id=="ulcer")
        {
            // the ulcer cannot cardiac arrest in this scenario

            patient.canCardiacArrest = false;

            // Each adjacent sick chickenpox patient gets its own new GrillChicken, so one ulcer
            // can start several grills.
            List<Bed> neighbors = bed.AdjacentBeds;

            foreach (Bed n in neighbors)
            {
                Patient p = n.Occupant;

                if (p!=null &&
                    p.id=="chickenpox" &&
                    p.State == Patient.StateEnum.Sick)
                {
                    GrillChicken grill
                        = p.gameObject.AddComponent<GrillChicken>();

                    grill.StartToGrill(grillTime);
                }
            }
        }
        else if (patient.id=="chickenpox")
        {
            // the chicken pox cannot cardiac arrest in this scenario
            // chicken pox placed in bed

            patient.canCardiacArrest = false;

            // gifts are required for success

            bed.ForceAcceptGift = true;
            // These three flags stay set until the patient is healed or dies or the bed is
            // cleared, the three handlers that reset them.
            bed.DischargeDisabled = true;
            bed.DoctorQueable = false;
            bed.StopPulsate(true);

            List<Bed> neighbors = bed.AdjacentBeds;

            foreach (Bed n in neighbors)
            {
                Patient p = n.Occupant;

                // Only the first adjacent ulcer that is Sick or CheckedOn starts a grill; the
                // break keeps a second ulcer from adding another component.
                if (p!=null && p.id=="ulcer")
                {
                    // set timer for grilling sick chicken pox
                    if (p.State == Patient.StateEnum.Sick ||
                        p.State == Patient.StateEnum.CheckedOn)
                    {
                        GrillChicken grill
                            = patient.gameObject.AddComponent<GrillChicken>();

                        grill.StartToGrill(grillTime);

                        break;
                    }
                }
            }
        }
    }

    void HandleBedOnBedCleared(Bed bed)
    {
        // Restores the same defaults as the heal and death handlers, for any bed, whether or not
        // it held chickenpox.
        bed.DischargeDisabled = false;
        bed.ForceAcceptGift = false;
        bed.DoctorQueable = true;
    }

    //----------------------------------------------------------------------------------------------------------------

    protected override void HandleDayManagerOnDayEnded(DayManager dayManager)
    {
        Done();

        // Both conditions are required, e.g. 12 heals against a target of 10 still lose with 4999
        // points.
        if (successCounter>=target && HospitalManager.instance.Points>=TARGET_POINTS)
        {
            counterUI.Hide();

            Win (scenario.wonResult);

            // Master Chef Bonus
            GloryManager.instance.UpdateGlory("MasterChef", 2);
        }
        else
        {
            // The substituted text is written back into scenario.lostResult, so the ${goal}
            // placeholder is gone from it afterwards.
            scenario.lostResult = scenario.lostResult.Replace("${goal}", target.ToString());
            Lose (scenario.lostResult);
        }
    }
}
