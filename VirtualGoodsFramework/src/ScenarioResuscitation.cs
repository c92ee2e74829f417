/*
 * Defines a scenario driver that overrides every hook with no work: no setup of its own, no
 * per-frame driving, each step returns true, and cleanup has nothing to release.
 */
using UnityEngine;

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
        return true;
    }

    //----------------------------------------------------------------------------------------------------------------

    public override void Cleanup()
    {
    }

    //----------------------------------------------------------------------------------------------------------------
}
