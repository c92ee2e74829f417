/*
 * Runs the first tutorial as a numbered sequence of lessons. OnStep has the doctor or nurse speak
 * a line for each step, then either schedules NextStep on a timer or subscribes a handler that
 * waits for the player's action. Each handler acts only when Step equals its own step, removes
 * itself, cuts off the nurse's speech and advances, so the player's actions must come in the
 * taught order. Spawned patients stay frozen at half health until a cure handler turns healing on.
 * The chair and bed found in Initialize are the objects every lesson points the player to.
 */
using UnityEngine;
using System;

/// <summary>
/// Teaching scenario moved forward by player actions; each handler acts only on its own step and
/// unsubscribes once it fires.
/// </summary>
public class ScenarioTutorial1 : ScenarioBaseTutorial
{
    /// <summary>
    /// FindObjectOfType returns a single Chair and a single Bed; every block, pulse and lesson in
    /// this class uses only these two objects.
    /// </summary>
    private Chair chair;
    private Bed bed;
    /// <summary>
    /// Assigned to finalStep. The switch in OnStep has cases only up to 18, so step 19 adds nothing
    /// here beyond what base.OnStep does.
    /// </summary>
    private const int NUM_STEPS = 19;

    public ScenarioTutorial1() {}

    public override void Initialize()
    {
        finalStep = NUM_STEPS;
        gloryFlag = 0;
        // Values must be set before base.Initialize, which uses them.
        toWelcomeValue = 3;

        base.Initialize();

        // With the waiting room off, the only patients are the two that SpawnPatient creates at
        // steps 3 and 17.
        waitingRoom.Enable(false);

        clock.tutorialSignRenderer.enabled = true;
        clock.Hide();

        // remove interface elements
        GameObject.Find("UI-Buff-Controller").SetActiveRecursively(false);
        GameObject.Find("ButtonBuffsToggle").SetActiveRecursively(false);
        GameObject.Find("UI-Buff-Tools-Checkup").SetActiveRecursively(false);
        GameObject.Find("UI-Buff-Tools-Cure").SetActiveRecursively(false);
        GameObject.Find("UI-Buff-Tools-Powerups").SetActiveRecursively(false);
        GameObject.Find("ButtonControlToggle").SetActiveRecursively(false);
        GameObject.Find("UI-Control-Controller").SetActiveRecursively(false);

        // Mood bars and floaties are hidden so the first lesson shows only the
        // seating-to-discharge flow.
        PatientMoodBar.SetToNotRender(true);

        hm.dirtFloatiesEnabled = false;
        hm.moodFloatiesEnabled = false;

        WaitingRoom.OnPatientSpawned+=HandleWaitingRoomOnPatientSpawned;

        // Looked up after base.Initialize, so both fields are still null while the base setup
        // runs.
        chair =(Chair)  UnityEngine.Object.FindObjectOfType(typeof(Chair));
        bed = (Bed) UnityEngine.Object.FindObjectOfType(typeof(Bed));
    }

    // Stop all game flow
    public override void Cleanup()
    {
        base.Cleanup();

        WaitingRoom.OnPatientSpawned-=HandleWaitingRoomOnPatientSpawned;

        // Removes every handler the steps may have added, in case the tutorial ends in the middle.
        Chair.OnChairSelected -= HandleChairOnChairSelected;
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
        Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
        Computer.OnDoctorVisitedComputerPost -= HandleComputerOnDoctorVisitedComputerPost;
        Pharmacy.OnPharamcyMedsReady -= HandlePharmacyOnPharamcyMedsReady;
        Pharmacy.OnNurseVisitedPharmacyPost -= HandlePharmacyOnNurseVisitedPharmacyPost;
        Bed.OnBedGivenCure -= HandleBedOnBedGivenCure;
        Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
        Patient.OnPatientHealed -= HandlePatientOnPatientHealed;
        Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
        Bed.OnBedCleaned -= HandleBedOnBedCleaned;
    }

    /// <summary>
    /// When base.OnStep returns false, no lesson runs for this step and false is passed back to the
    /// caller.
    /// </summary>
    protected override bool OnStep(int step)
    {
        if (base.OnStep(step))
        {

            switch (step)
            {
            case 1:
                // The doctor and nurse start unresponsive. The doctor is re-enabled at step 6 and
                // the nurse at step 8, each when its lesson first needs it.
                doctor.Responsive = false;
                nurse.Responsive = false;
                doctor.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_1, SAY_TIME);
                // Steps 1 to 3 advance on timers, each one second longer than its speech so it
                // finishes first.
                Invoke("NextStep", 6f);
                break;
            case 2:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_2, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 3:
                waitingRoom.SpawnPatient("headache");
                // The chair is blocked until step 4 so the player cannot seat the patient before
                // being told to.
                chair.InputBlocked = true;

                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_3, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 4:
                chair.InputBlocked = false;
                // Subscribed only at this step, and the handler also checks Step, so a chair
                // selected at any earlier point cannot move the tutorial on.
                Chair.OnChairSelected +=HandleChairOnChairSelected;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_4, SAY_TIME);
                break;
            case 5:
                // The bed's pulsing draws the player's attention to it again at steps 10, 14 and
                // 15.
                bed.PulsateForce();
                Patient.OnPatientPlacedInBed +=HandlePatientOnPatientPlacedInBed;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_5, SAY_TIME);
                break;
            case 6:
                Patient.OnPatientCheckedUp +=HandlePatientOnPatientCheckedUp;
                doctor.Responsive = true;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_6, SAY_TIME);
                break;
            case 7:
                Computer.OnDoctorVisitedComputerPost +=HandleComputerOnDoctorVisitedComputerPost;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_7, SAY_TIME);
                break;
            case 8:
                nurse.Responsive = true;
                Pharmacy.OnPharamcyMedsReady +=HandlePharmacyOnPharamcyMedsReady;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_8, SAY_TIME);
                break;
            case 9:
                Pharmacy.OnNurseVisitedPharmacyPost +=HandlePharmacyOnNurseVisitedPharmacyPost;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_9, SAY_TIME);
                break;
            case 10:
                bed.PulsateForce();
                Bed.OnBedGivenCure +=HandleBedOnBedGivenCure;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_10, SAY_TIME);
                break;
            case 11:
                Patient.OnPatientGivenCure +=HandlePatientOnPatientGivenCure;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_11, SAY_TIME);
                break;
            case 12:
                // The doctor is locked while the patient heals and is freed again at step 14 to
                // handle the discharge.
                doctor.Responsive = false;
                Patient.OnPatientHealed +=HandlePatientOnPatientHealed;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_12, SAY_TIME);
                break;
            // There is no case 13; the healed handler jumps from 12 straight to 14.
            case 14:
                bed.PulsateForce();
                doctor.Responsive = true;
                nurse.Responsive = false;
                Patient.OnPatientDischarged +=HandlePatientOnPatientDischarged;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_14, SAY_TIME);
                break;
            case 15:
                bed.PulsateForce();
                nurse.Responsive = true;
                Bed.OnBedCleaned +=HandleBedOnBedCleaned;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_15, SAY_TIME);
                break;
            case 16:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_16, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 17:
                // HandleWaitingRoomOnPatientSpawned is still subscribed here, so this second
                // patient also starts frozen at half health.
                waitingRoom.SpawnPatient("headache");
                // Second patient: step 17 waits for a bed cleaning and needs the cure handler
                // again to restart healing.
                Bed.OnBedCleaned +=HandleBedOnBedCleaned;
                Patient.OnPatientGivenCure +=HandlePatientOnPatientGivenCure;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_17, SAY_TIME);
                break;
            case 18:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL1_18, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Subscribed for the whole tutorial, so it runs for both headache patients. It reads
    /// medicine[0], so each spawned patient needs at least one medicine.
    /// </summary>
    void HandleWaitingRoomOnPatientSpawned(Patient patient)
    {
        patient.talkative = false;
        // Patients start at half health with no damage and no healing, so nothing changes until
        // the cure sets the heal amount.
        patient.Health = 0.5f;
        patient.illness.damage = 0f;
        patient.medicine[0].periodicHealAmount = 0f;
    }

    void HandleChairOnChairSelected(Chair chair)
    {
        // The handler removes itself before calling NextStep, so a second chair selection cannot
        // advance the tutorial twice.
        if (Step==4)
        {
            Chair.OnChairSelected -= HandleChairOnChairSelected;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
    {
        if (Step==5)
        {
            Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePatientOnPatientCheckedUp(Patient patient)
    {
        if (Step==6)
        {

            Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandleComputerOnDoctorVisitedComputerPost(Computer computer, Doctor doctor)
    {
        if (Step==7)
        {
            Computer.OnDoctorVisitedComputerPost -= HandleComputerOnDoctorVisitedComputerPost;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePharmacyOnPharamcyMedsReady(Pharmacy pharmacy)
    {
        if (Step==8)
        {
            Pharmacy.OnPharamcyMedsReady -= HandlePharmacyOnPharamcyMedsReady;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePharmacyOnNurseVisitedPharmacyPost(Pharmacy pharmacy, Nurse nurse)
    {
        if (Step==9)
        {
            Pharmacy.OnNurseVisitedPharmacyPost -= HandlePharmacyOnNurseVisitedPharmacyPost;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandleBedOnBedGivenCure(Bed bed)
    {
        if (Step==10)
        {
            Bed.OnBedGivenCure -= HandleBedOnBedGivenCure;
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePatientOnPatientGivenCure(Patient patient)
    {
        // At step 11 the cure unlocks the next lesson. At step 17 it only restarts healing,
        // because the advance out of step 17 comes from HandleBedOnBedCleaned.
        if (Step==11)
        {
            Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
            nurse.SayInterrupt();
            // Healing is turned on only once the cure is given, so the patient heals only after
            // the lesson's action.
            patient.medicine[0].periodicHealAmount = 0.1f;
            NextStep();
        }
        else
        if (Step==17)
        {
            Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
            patient.medicine[0].periodicHealAmount = 0.1f;
        }
    }

    void HandlePatientOnPatientHealed(Patient patient)
    {
        if (Step==12)
        {
            Patient.OnPatientHealed -= HandlePatientOnPatientHealed;
            nurse.SayInterrupt();
            // Step is assigned directly rather than advanced through NextStep, so the discharge
            // lesson follows straight after the healing lesson.
            this.Step = 14;
        }
    }

    void HandlePatientOnPatientDischarged(Patient patient)
    {
        // Does not unsubscribe; the handler stays until Cleanup but acts only at step 14.
        if (Step==14)
        {
            // A discharge at any step other than 14 is ignored, and this also covers the second
            // patient's discharge.
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandleBedOnBedCleaned(Bed bed)
    {
        // Shared by two steps and subscribed twice. Trace: a cleaning at step 15 removes the
        // handler and advances to 16. The timer at 16 moves on to 17, which subscribes the handler
        // again. The next cleaning advances to 18, and the timer at 18 moves on to 19.
        if (Step==15 || Step==17)
        {
            Bed.OnBedCleaned -= HandleBedOnBedCleaned;
            nurse.SayInterrupt();
            NextStep();
        }
    }
}
