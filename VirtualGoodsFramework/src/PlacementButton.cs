/*
 * Toggles placement mode. Each push flips isOn, activates or deactivates all hooks through
 * HookManager, starts or stops the pulse, and raises OnPlacementButton. Outside events also drive
 * the button. Showing the end-of-day UI turns placement off, and the mailer disables the collider
 * while it is shown. A loaded scenario can disable the button, and the assignments button greys it
 * out while assignments mode is on. The end-of-day and mailer subscriptions last from Awake to
 * OnDestroy, so they still fire while the object is disabled. The scenario and assignments
 * subscriptions last only while it is enabled.
 */
using UnityEngine;

public class PlacementButton : MonoBehaviour
{
	public delegate void PlacementButtonHandler(bool isOn);
    public static event PlacementButtonHandler OnPlacementButton;
	
	private bool isOn;
	private TransformScalePulser pulser;
	
	/// <summary>
	/// Stays true until a loaded scenario says otherwise. It gates the handlers that reset the
	/// control state, so they cannot re-enable a button the scenario has disabled.
	/// </summary>
	private bool enablePlacementButton = true;

	void Awake()
	{
		pulser = GetComponent(typeof(TransformScalePulser)) as TransformScalePulser;
		
		EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
		EndOfDayUI.OnEndOfDayUIHidden += OnEndOfDayUIHidden;
		
		Unicornmailer.OnShown += HandleUnicornmailerOnShown;
		Unicornmailer.OnDismissed += HandleUnicornmailerOnDismissed;
	}
	
	private void OnDestroy()
	{
		EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
		EndOfDayUI.OnEndOfDayUIHidden -= OnEndOfDayUIHidden;
		Unicornmailer.OnShown -= HandleUnicornmailerOnShown;
		Unicornmailer.OnDismissed -= HandleUnicornmailerOnDismissed;
	}
	
	private void OnEnable()
	{
		ScenarioDriver.OnScenarioLoaded += HandleScenarioDriverOnScenarioLoaded;
		AssignmentsButton.OnAssignmentsButton += HandleAssignmentsButtonOnAssignmentsButton;
	}
	
	private void OnDisable()
	{
		ScenarioDriver.OnScenarioLoaded -= HandleScenarioDriverOnScenarioLoaded;
		AssignmentsButton.OnAssignmentsButton -= HandleAssignmentsButtonOnAssignmentsButton;
	}
	
	private void OnEndOfDayUIShown()
	{
        if(enablePlacementButton)
        {
            // Turns placement off directly, without raising OnPlacementButton.
            if(isOn)
            {
                isOn = false;
                HookManager.instance.DeactivateHooks();
                pulser.StopPulsate(false);

                UIButton button = GetComponent(typeof(UIButton)) as UIButton;
                button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
        }
	}
	
	private void OnEndOfDayUIHidden()
	{
        if(enablePlacementButton)
        {
		    UIButton button = GetComponent(typeof(UIButton)) as UIButton;
		    button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
	}
	
	private void HandleUnicornmailerOnDismissed(Unicornmailer mailer)
	{
		// Guards against an object without a collider.
		if(collider)
		{
			collider.enabled = true;
		}
	}
	
	private void HandleUnicornmailerOnShown(Unicornmailer mailer)
	{
		if(collider)
		{
			collider.enabled = false;
		}
	}
	
	private void HandleScenarioDriverOnScenarioLoaded(ScenarioDef scenario)
	{
		enablePlacementButton = scenario.enablePlacementButton;
		
		// A scenario that allows the button does not set it back to NORMAL here. It keeps whatever
		// state it already had.
		if(!enablePlacementButton)
		{
            UIButton button = GetComponent(typeof(UIButton)) as UIButton;
            button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
	}
	
	/// <summary>
	/// The toggle does not check enablePlacementButton. The DISABLED control state is what keeps
	/// the button from being pushed.
	/// </summary>
	public void ButtonPushed()
	{
		isOn = !isOn;
		
		if(isOn)
		{
			HookManager hm = HookManager.instance;
			hm.ActivateHooks();	
			pulser.Pulsate();	
		}		
		else
		{
			HookManager.instance.DeactivateHooks();
			pulser.StopPulsate();
		}
		
		if(OnPlacementButton != null)
		{
			OnPlacementButton(isOn);	
		}
	}
	
	private void HandleAssignmentsButtonOnAssignmentsButton (bool isOn)
	{
		if(enablePlacementButton)
		{
		    UIButton button = GetComponent(typeof(UIButton)) as UIButton;
		    // The button is disabled while assignments mode is on and returns to NORMAL when that
		    // mode turns off.
		    button.SetControlState(isOn ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
	}

}
