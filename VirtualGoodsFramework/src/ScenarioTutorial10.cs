/*
 * Configures a tutorial that sets toWelcomeValue to -1 and schedules NextStep two seconds ahead,
 * both before base initialization.
 */
using UnityEngine;

public class ScenarioTutorial10 : ScenarioBaseTutorial
{
    public ScenarioTutorial10() {}

    //----------------------------------------------------------------------------------------------------------------

    public override void Initialize()
    {
        toWelcomeValue = -1;

        Invoke("NextStep", 2f);

        base.Initialize();
    }
}
