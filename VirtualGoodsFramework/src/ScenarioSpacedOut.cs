/*
 * Runs a scenario won by discharging a target number of patients before the day clock ends. Each
 * discharge lowers the on-screen count, and reaching the target wins at once, while the clock
 * ending first loses. On either path, Done stops the driver, disables the waiting room and cleans
 * the scene.
 */
using UnityEngine;

public class ScenarioSpacedOut : ScenarioDriver
{
    private int target = 5;
    private int successCounter;
    private WaitingRoom waitingRoom;
    private ScenarioCounterUI counterUI;

    public ScenarioSpacedOut(){}

    public override void Initialize()
    {
        // this calls CleanScene
        if (Application.isEditor)
        {
            Debug.Log("initializing: ScenarioSpacedOut");
        }

        base.Initialize();

       // A non-empty scenario.data must parse as an integer and replaces the default of 5.
       if (scenario.data.Length>0)
       {
           target = System.Convert.ToInt32(scenario.data);
       }

        // this mission is won as patient get discharged

        Patient.OnPatientDischarged +=HandlePatientOnPatientDischarged;

        waitingRoom
            = (WaitingRoom) UnityEngine.Object.FindObjectOfType(typeof(WaitingRoom));

        counterUI
            = (ScenarioCounterUI) UnityEngine.Object.FindObjectOfType(typeof(ScenarioCounterUI));

        counterUI.counterText.Text =   target.ToString();
    }

    void HandlePatientOnPatientDischarged(Patient patient)
    {
        successCounter++;

        // Shows the discharges still needed, e.g. a target of 5 after two discharges shows 3.
        counterUI.counterText.Text =   (target-successCounter).ToString();

        if (successCounter>=target)
        {
            Done();

            Win (scenario.wonResult);
            counterUI.Hide();
        }
    }

    public override void Begin()
    {
        base.Begin();

        counterUI.Show();
    }

    /// <summary>
    /// Loss is tied to the day clock ending, and the ${goal} substitution is stored back into
    /// scenario.lostResult.
    /// </summary>
    protected override void HandleDayManagerOnDayClockEnded(DayManager dayManager)
    {
        Done();

        scenario.lostResult = scenario.lostResult.Replace("${goal}", target.ToString());
        Lose (scenario.lostResult);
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

    private void Done()
    {
        Stop();

        // The waiting room is switched off before the scene is cleaned.
        waitingRoom.Enable(false);

        CleanScene();
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Cleanup()
    {
        Patient.OnPatientDischarged -=HandlePatientOnPatientDischarged;
    }
}
