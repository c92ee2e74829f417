/*
 * Opens and closes the full buff panel from a two-state toggle button and keeps it out of the way
 * of other screens. State 0 brings the panel in and hides the control UI. State 1 dismisses it,
 * hides every tool panel and turns world input back on. The end-of-day screen hides the toggle's
 * renderer and deactivates the buff panel tree until that screen is hidden. The mailer blocks the
 * toggle until the mailer is dismissed.
 */
using UnityEngine;

public class BuffsUIToggler : MonoBehaviour {
  public UIStateToggleBtn       toggleButton;
  public UIPanelManager         buffPanelManager;
  public UIPanel                buffPanelFull;
  public PanelToolsBase[]       toolPanelControllers;
  public ControlUIToggler       controlUIToggler;

  InteractionInputManager interactionInputManager;
  int                     toggleButtonState = 0;

  /// <summary>
  /// Cleared while the mailer is shown, so OnToggle ignores presses then, in addition to the
  /// disabled collider.
  /// </summary>
  bool togglerEnabled = true;

  void Awake() {
    interactionInputManager = InteractionInputManager.instance;

    EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
    EndOfDayUI.OnEndOfDayUIHidden += OnEndOfDayUIHidden;
    
    Unicornmailer.OnShown += HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed += HandleUnicornmailerOnDismissed;
  }

  void OnDestroy() {
    EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
    EndOfDayUI.OnEndOfDayUIHidden -= OnEndOfDayUIHidden;
    
    Unicornmailer.OnShown -= HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed -= HandleUnicornmailerOnDismissed;
  }

  void OnEndOfDayUIShown() {
    renderer.enabled = false;
    buffPanelManager.gameObject.SetActiveRecursively(false);
  }

  void OnEndOfDayUIHidden() {
    renderer.enabled = true;
    buffPanelManager.gameObject.SetActiveRecursively(true);
  }

  void HandleUnicornmailerOnDismissed(Unicornmailer mailer) {
    togglerEnabled = true;
    toggleButton.collider.enabled = true;
  }

  void HandleUnicornmailerOnShown(Unicornmailer mailer) {
    togglerEnabled = false;
    toggleButton.collider.enabled = false;
  }

  public void Hide() {
    buffPanelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
    // The toggle is set to state 1 so that it matches the dismissed panel.
    toggleButton.SetToggleState(1);
    
    foreach (PanelToolsBase p in toolPanelControllers) {
      p.Hide();
    }
  }

  private void OnToggle() {
    if (togglerEnabled == false) {
      return;
    }
    
    if (toggleButton.StateNum == 0) {
      buffPanelManager.BringIn(buffPanelFull, UIPanelManager.MENU_DIRECTION.Forwards);
      controlUIToggler.Hide();
    }
    else if (toggleButton.StateNum == 1) {
      buffPanelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
      foreach (PanelToolsBase p in toolPanelControllers) {
        p.Hide();
      }
      // Input is turned back on only when the panel closes; the manager may be absent, which is
      // why it is checked.
      if (interactionInputManager) {
        interactionInputManager.enabled = true;
      }
    }
  }

}
