/*
 * Runs a fast-paced triage scenario. Initialize removes pharmacy and bed-cleaning delays, disables
 * the waiting room and shows the discharge goal, and Drive then advances one step about every five
 * seconds, each step spawning a random patient. Each spawned patient is stripped of checkup,
 * diagnosis, cure and preparation time, and giving a cure discharges it at once. Living discharges
 * count toward the goal, which wins immediately, while the day clock ending first loses.
 */
using System;
using UnityEngine;

public class ScenarioTriage : ScenarioDriver
{
    private int dischargeGoal = 15;

    private const float timeBeforeSpawn = 5f;
    private float timer;
    private int step;

    private WaitingRoom waitingRoom;

    private int dischargeCnt;
    private ScenarioCounterUI counterUI;

    public ScenarioTriage() {}

    public override void Initialize()
    {
        // this calls CleanScene
        if (Application.isEditor)
        {
            Debug.Log("initializing: ScenarioTriage");
        }

        base.Initialize();

        // A non-empty scenario.data must be an integer; it replaces the default goal of 15.
        if (scenario.data.Length>0)
        {
           dischargeGoal = Convert.ToInt32(scenario.data);
        }

        waitingRoom
            = (WaitingRoom) UnityEngine.Object.FindObjectOfType(typeof(WaitingRoom));

        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientGivenCure +=HandlePatientOnPatientGivenCure;

        waitingRoom.Enable(false);

        foreach (Pharmacy p in Pharmacy.Pharmacies)
        {
            p.operationTime = 0f;
            p.visitAudioSource = null;
        }

        foreach (Bed b in Bed.All)
        {
            b.cleanTime = 0f;
        }

        counterUI
            = (ScenarioCounterUI) UnityEngine.Object.FindObjectOfType(typeof(ScenarioCounterUI));

        counterUI.counterText.Text =   dischargeGoal.ToString();
    }

    public override void Begin()
    {
        base.Begin();

        counterUI.Show();
    }

    void HandlePatientOnPatientGivenCure(Patient patient)
    {
        if (!IsRunning)
        {
            if (Application.isEditor)
            {
                Debug.LogWarning("Patient.OnPatientGivenCure handler still linked to ScenarioTriage but scenario is not running.");
            }

            // A handler left attached after the scenario stopped removes itself and ignores the
            // event.
            Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;

            return;
        }

        Bed bed = patient.Bed;
        // A cure discharges the bed immediately, but dead patients are not counted toward the
        // goal.
        bed.OnPatientDischarged();

        if (!patient.IsDead)
        {
            dischargeCnt++;
            counterUI.counterText.Text =   (dischargeGoal-dischargeCnt).ToString();

            if (Application.isEditor)
            {
                Debug.Log("discharge count: " + dischargeCnt);
            }

            if (dischargeCnt>=dischargeGoal)
            {
                Done();

                // Both ${goal} and ${points} are filled in; the points figure is read after Done
                // has run.
                Win (scenario.wonResult.Replace("${goal}", dischargeGoal.ToString()).Replace("${points}", HospitalManager.instance.Points.ToString()));
                counterUI.Hide();
            }
        }
    }

    void HandleWaitingRoomOnPatientSpawned(Patient patient)
    {
        patient.canCardiacArrest=false;

        patient.illness.checkupTime = 0;
        // Zeroed on each spawned patient, so checkup and cure finish without delay.
        patient.illness.cureTime = 0;

        if (patient.illness.requiredMachines != null)
        {
            foreach (RequiredMachineDef machine in patient.illness.requiredMachines)
            {
                machine.diagnosisTime = 0f;
            }
        }

        foreach (Medicine med in patient.medicine)
        {
            // Each medicine heals 1 instantly and needs no preparation time.
            med.instantHealAmount = 1f;
            med.preparationTime = 0f;
        }
    }

    public override void Drive()
    {
        timer += Time.deltaTime;

        // The timer is reset to zero rather than reduced by five seconds, so leftover frame time
        // is dropped and each interval runs slightly over five seconds.
        if (timer>timeBeforeSpawn)
        {
            Step++;
            timer = 0f;
        }
    }

    protected override bool OnStep(int step)
    {
        // spawn one random patient
        waitingRoom.SpawnRandomPatient();

        return true;
    }

    protected override void HandleDayManagerOnDayClockEnded(DayManager dayManager)
    {
        // The base handler runs first, then Done, then a loss whose text reports the goal and the
        // discharges reached.
        base.HandleDayManagerOnDayClockEnded(dayManager);

        Done();

        Lose (scenario.lostResult.Replace("${goal}", dischargeGoal.ToString()).Replace("${count}", dischargeCnt.ToString()));
    }

    private void Done()
    {
        Stop();

        waitingRoom.Enable(false);

        CleanScene();
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Cleanup()
    {
        WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientGivenCure -=HandlePatientOnPatientGivenCure;
    }
}
