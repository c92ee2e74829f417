using UnityEngine;

/// <summary>
/// Scenario with no goal, handlers or steps of its own; OnStep always returns true.
/// </summary>
public class ScenarioResuscitation : ScenarioDriver
{
    public ScenarioResuscitation()
    {
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Drive()
    {
    }

    protected override bool OnStep(int step)
    {
        bool rc = true;
        return rc;
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Cleanup()
    {
    }

    //----------------------------------------------------------------------------------------------------------------
}
