/*
 * Acts as a toggle button that opens and closes the assignments list, raising OnAssignmentsButton
 * with its new state and pulsing while it is on. It also responds to other UI. The end-of-day
 * screen turns it off, the placement button disables it while placement is on, and the mailer
 * blocks its collider. A loaded scenario may disable it. enableAssignmentsButton, set from the
 * scenario, gates the control-state changes, so a button disabled by the scenario stays disabled.
 */
using UnityEngine;

public class AssignmentsButton : MonoBehaviour {
  public delegate void AssignmentsButtonHandler(bool isOn);
  public static event AssignmentsButtonHandler OnAssignmentsButton;
  
  bool isOn;
  TransformScalePulser pulser;
  bool enableAssignmentsButton = true;

  /// <summary>
  /// The end-of-day and mailer handlers stay subscribed from Awake to OnDestroy, so they act even
  /// while the component is disabled.
  /// </summary>
  void Awake () {
    pulser = GetComponent(typeof(TransformScalePulser)) as TransformScalePulser;
    EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
    EndOfDayUI.OnEndOfDayUIHidden += OnEndOfDayUIHidden;
    
    Unicornmailer.OnShown += HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed += HandleUnicornmailerOnDismissed;
  }

  void OnEnable() {
    Assignment.OnAssignmentProgressed           += HandleAssignmentOnAssignmentProgressed;
    ScenarioDriver.OnScenarioLoaded             += HandleScenarioDriverOnScenarioLoaded;
    PlacementButton.OnPlacementButton           += HandlePlacementButtonOnPlacementButton;
  }

  void OnDisable() {
    Assignment.OnAssignmentProgressed           -= HandleAssignmentOnAssignmentProgressed;
    ScenarioDriver.OnScenarioLoaded             -= HandleScenarioDriverOnScenarioLoaded;
    PlacementButton.OnPlacementButton           -= HandlePlacementButtonOnPlacementButton;
  }

  void OnDestroy() {
    EndOfDayUI.OnEndOfDayUIHidden -= OnEndOfDayUIHidden;
    EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
    
    Unicornmailer.OnShown -= HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed -= HandleUnicornmailerOnDismissed;
  }

  void OnEndOfDayUIShown() {
    // Only a button that is on is reset here, and no event is raised; AssignmentUI closes the list
    // through its own end-of-day handler.
    if (enableAssignmentsButton && isOn == true) {
      isOn = false;
      pulser.StopPulsate(false);
      UIButton button = GetComponent(typeof(UIButton)) as UIButton;
      button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }
  }

  void OnEndOfDayUIHidden() {
    if (enableAssignmentsButton) {
      UIButton button = GetComponent(typeof(UIButton)) as UIButton;
      button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }
  }

  void HandleUnicornmailerOnDismissed(Unicornmailer mailer) {
    if (collider)
      collider.enabled = true;      
  }

  void HandleUnicornmailerOnShown(Unicornmailer mailer) {
    if (collider)
      collider.enabled = false;    
  }
  
  void HandleScenarioDriverOnScenarioLoaded(ScenarioDef scenario) {
    // Each scenario load overwrites the flag. A true value does not restore the control state
    // here; that changes only on later end-of-day or placement events.
    enableAssignmentsButton = scenario.enableAssignmentsButton;
    
    if (!enableAssignmentsButton) {
      UIButton button = GetComponent(typeof(UIButton)) as UIButton;
      button.SetControlState(UIButton.CONTROL_STATE.DISABLED);      
    }
  }

  void HandleAssignmentOnAssignmentProgressed(Assignment assignment) {
    // Pulses on progress only when Awake found a TransformScalePulser.
    if (pulser) {
      pulser.Pulse(2);
    }
  }

  public void ButtonPushed() {
    // The state is flipped before notifying, so listeners receive the new value: true opens the
    // list and false closes it.
    isOn = !isOn;
    if (isOn) {
      pulser.Pulsate();
    }
    else {
      pulser.StopPulsate();
    }

    if (OnAssignmentsButton != null) {
      OnAssignmentsButton(isOn);
    }
  }

  void HandlePlacementButtonOnPlacementButton(bool isOn) {
    if (enableAssignmentsButton) {
      UIButton button = GetComponent(typeof(UIButton)) as UIButton;
      // The button is disabled while placement is on and returns to normal when placement ends,
      // unless the scenario disabled it.
      button.SetControlState(isOn ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);  
    }
  }
}
