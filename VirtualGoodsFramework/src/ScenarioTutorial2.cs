/*
 * Runs an eleven-step scripted tutorial in which the nurse explains the sink and then a cure.
 * Initialize hides the clock, the buff and control UI and the mood feedback, and disables the
 * waiting room. OnStep then plays each line, advancing either by a timed Invoke or by waiting on a
 * player action. Steps 5 and 9 subscribe handlers that check the current step, advance once and
 * remove themselves, and Cleanup removes every handler in case a step never completed.
 */
using System;
using UnityEngine;

public class ScenarioTutorial2 : ScenarioBaseTutorial
{
    private Sink sink;
    private const int NUM_STEPS = 11;

    public ScenarioTutorial2() {}

    //----------------------------------------------------------------------------------------------------------------

    public override void Initialize()
    {
        // Set before base.Initialize so these values are already in place when it runs.
        finalStep = NUM_STEPS;
        gloryFlag = 1;
        toWelcomeValue = 4;

        base.Initialize();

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

        PatientMoodBar.SetToNotRender(true);

        hm.moodFloatiesEnabled = false;

        WaitingRoom.OnPatientSpawned+=HandleWaitingRoomOnPatientSpawned;

        sink =(Sink) UnityEngine.Object.FindObjectOfType(typeof(Sink));
    }

    // Stop all game flow
    public override void Cleanup()
    {
        base.Cleanup();

        WaitingRoom.OnPatientSpawned-=HandleWaitingRoomOnPatientSpawned;
        // Removing a handler that is not attached has no effect, so these lines do nothing when
        // steps 5 or 9 already removed theirs.
        Sink.OnSinkUsed -= HandleSinkOnSinkUsed;
        Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
        Bed.OnBedCleaned -= HandleBedOnBedCleaned;
    }

    //----------------------------------------------------------------------------------------------------------------

    void HandleWaitingRoomOnPatientSpawned(Patient patient)
    {
        // Holds each spawned patient at half health with no illness damage and no periodic
        // healing, so nothing changes until the step 9 cure handler sets healing to 0.1.
        patient.talkative = false;
        patient.Health = 0.5f;
        patient.illness.damage = 0f;
        patient.medicine[0].periodicHealAmount = 0f;
    }

    protected override void HandlePlayerOnPlayerSpawned(Player player, Player.PlayerType playerType)
    {
        base.HandlePlayerOnPlayerSpawned(player, playerType);

        if (playerType==Player.PlayerType.Doctor)
        {
            // The doctor ignores input until step 5 needs the sink and step 9 needs the cure.
            doctor.Responsive = false;
        }
    }

    protected override bool OnStep(int step)
    {
        // The switch runs only when base.OnStep accepts the step; otherwise false is passed back.
        if (base.OnStep(step))
        {
            switch (step)
            {
            // Steps 1 to 4, 6 to 8 and 10 chain to the next step after 6 seconds; steps 5 and 9
            // instead wait for a handler, and there is no case for the final step 11.
            case 1:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_1, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 2:
                sink.PulsateForce();
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_2, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 3:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_3, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 4:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_4, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 5:
                doctor.Responsive = true;
                sink.PulsateForce();
                Sink.OnSinkUsed +=HandleSinkOnSinkUsed;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_5, SAY_TIME);
                break;
            case 6:
                doctor.Responsive = false;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_6, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 7:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_7, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 8:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_8, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            case 9:
                doctor.Responsive = true;
                waitingRoom.SpawnPatient("headache");
                Patient.OnPatientGivenCure +=HandlePatientOnPatientGivenCure;
                // Step 9 ends only when a bed is cleaned; the cure handler just turns healing back
                // on.
                Bed.OnBedCleaned +=HandleBedOnBedCleaned;
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_9, SAY_TIME);
                break;
            case 10:
                nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL2_10, SAY_TIME);
                Invoke("NextStep", 6f);
                break;
            }

            return true;
        }

        return false;
    }

    void HandleBedOnBedCleaned(Bed bed)
    {
        // Cleaning at any other step is ignored and leaves the handler attached.
        if (Step==9)
        {
            Bed.OnBedCleaned -= HandleBedOnBedCleaned;
            Invoke("NextStep", 2f);
        }
    }

    void HandleSinkOnSinkUsed(Sink sink)
    {
        if (Step==5)
        {
            Sink.OnSinkUsed -= HandleSinkOnSinkUsed;
            // The current line is cut off so step 6 starts at once rather than after a delay.
            nurse.SayInterrupt();
            NextStep();
        }
    }

    void HandlePatientOnPatientGivenCure(Patient patient)
    {
        if (Step==9)
        {
            Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
            // Lets the cured patient recover again after being held at half health since spawning.
            patient.medicine[0].periodicHealAmount = 0.1f;
        }
    }
}
