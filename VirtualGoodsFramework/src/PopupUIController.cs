/*
 * Shows a modal message panel with one of three control sets and reports which button closed it
 * through static events. PopupWithMessage brings the panel in, picks the controls and sets the
 * text, and UpdateMessage can change the text later. Each button handler asks the panel manager to
 * dismiss backwards before raising its event. Because the events are static, a subscriber hears
 * presses from every instance and must unsubscribe itself.
 */
using UnityEngine;

public class PopupUIController : UIBaseWithPanel {
	public delegate void PopupUIHandler(PopupUIController controller);
	public static event PopupUIHandler OnDismissButtonPressed;
	public static event PopupUIHandler OnYesPressed;
	public static event PopupUIHandler OnNoPressed;

    public enum Control { DismissButton, BusyIndicator, YesNo };
    public TransformScalePulserIgnoreTimescale busyIndicator;
	public UIButton dismissButton;
	public UIButton yesButton;
	public UIButton noButton;
    public SpriteText messageText;

    public void PopupWithMessage(string message, Control initialControl) {
        Show();
        ShowControl(initialControl);
		messageText.Text = message;
	}
	
    /// <summary>
    /// Every control is switched off before the chosen one is switched on, so only one set shows at
    /// a time; YesNo enables both buttons.
    /// </summary>
    public void ShowControl(Control control) {
        busyIndicator.gameObject.SetActiveRecursively(false);
        dismissButton.gameObject.SetActiveRecursively(false);
		yesButton.gameObject.SetActiveRecursively(false);
		noButton.gameObject.SetActiveRecursively(false);
		
        switch(control) {
            case Control.BusyIndicator:
                busyIndicator.gameObject.SetActiveRecursively(true);
				busyIndicator.Pulsate();
                break;
            case Control.DismissButton:
                dismissButton.gameObject.SetActiveRecursively(true);
                break;
			case Control.YesNo:
				yesButton.gameObject.SetActiveRecursively(true);
				noButton.gameObject.SetActiveRecursively(true);
				break;
        }
	}
	
	public void UpdateMessage(string message) {
		messageText.Text = message;
	}
	
    private void OnDismissPressed() {
        panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		if(OnDismissButtonPressed != null) {
			OnDismissButtonPressed(this);
		}
    }
    
    private void OnYesButtonPressed() {
        panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		if(OnYesPressed != null) {
			OnYesPressed(this);
		}
    }
    
    private void OnNoButtonPressed() {
        panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		if(OnNoPressed != null) {
			OnNoPressed(this);
		}
    }
}
