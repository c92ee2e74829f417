/*
 * Records the scenario's outcome on the required AnalyticEvent component. It listens to
 * ScenarioDriver's static won and lost events only while the component is enabled, and sets "Won"
 * or "Lost" to "1".
 */
using UnityEngine;

[RequireComponent(typeof(AnalyticEvent))]
public class ScenarioAnalytics : MonoBehaviour
{
    private AnalyticEvent analyticEvent;

    /////////////////
    
    void Awake()
    {
        analyticEvent = GetComponent(typeof(AnalyticEvent)) as AnalyticEvent;
    }
    
    // Use this for initialization
	void Start () 
    {
	
	}
    
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
        // disabled or destroyed component.
        ScenarioDriver.OnScenarioWon += HandleScenarioDriverOnScenarioWon;
        ScenarioDriver.OnScenarioLost += HandleScenarioDriverOnScenarioLost;
    }
    
    void OnDisable()
    {
        ScenarioDriver.OnScenarioWon -= HandleScenarioDriverOnScenarioWon;
        ScenarioDriver.OnScenarioLost -= HandleScenarioDriverOnScenarioLost;
    }

    void HandleScenarioDriverOnScenarioLost (ScenarioDef scenario, string reason)
    {
        analyticEvent.SetData("Lost", "1");
    }

    void HandleScenarioDriverOnScenarioWon (ScenarioDef scenario, string reason)
    {
        analyticEvent.SetData("Won", "1");
    }
}
