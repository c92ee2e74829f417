/*
 * Shows and hides the control panel from a two-state toggle button. The toggle is ignored and its
 * collider disabled while a mailer is shown, and the panel is hidden while the end-of-day UI is
 * up. Opening the panel hides the buffs UI, and closing it re-enables the interaction input
 * manager.
 */
using UnityEngine;


public class ControlUIToggler : MonoBehaviour {
	public UIStateToggleBtn toggleButton;
	public UIPanelManager controlPanelManager;
	public UIPanel controlPanelFull;
	public BuffsUIToggler buffsUIToggler;
	
	private InteractionInputManager interactionInputManager;
	
	private bool togglerEnabled = true;
		
	private void Awake()
	{	
		interactionInputManager = InteractionInputManager.instance;
		
		// These four subscriptions are removed in OnDestroy so the static events stop calling a
		// destroyed object.
		EndOfDayUI.OnEndOfDayUIShown += new EndOfDayUI.EndOfDayUIHandler(OnEndOfDayUIShown);
		
		EndOfDayUI.OnEndOfDayUIHidden += new EndOfDayUI.EndOfDayUIHandler(OnEndOfDayUIHidden);
		
		Unicornmailer.OnShown += HandleUnicornmailerOnShown;
		
		Unicornmailer.OnDismissed += HandleUnicornmailerOnDismissed;
	}
	
	private void OnDestroy()
	{
		EndOfDayUI.OnEndOfDayUIShown -= new EndOfDayUI.EndOfDayUIHandler(OnEndOfDayUIShown);
		
		EndOfDayUI.OnEndOfDayUIHidden -= new EndOfDayUI.EndOfDayUIHandler(OnEndOfDayUIHidden);
		
		Unicornmailer.OnShown -= HandleUnicornmailerOnShown;
		
		Unicornmailer.OnDismissed -= HandleUnicornmailerOnDismissed;
	}
	
	private void OnEndOfDayUIShown()
	{
		renderer.enabled = false;
		
		controlPanelManager.gameObject.SetActiveRecursively(false);
	}
	
	private void OnEndOfDayUIHidden()
	{
		renderer.enabled = true;
		
		controlPanelManager.gameObject.SetActiveRecursively(true);
	}
	
	private void HandleUnicornmailerOnDismissed (Unicornmailer mailer)
	{
		togglerEnabled = true;
		
		toggleButton.collider.enabled = true;
	}

	private void HandleUnicornmailerOnShown (Unicornmailer mailer)
	{
		togglerEnabled = false;
		
		toggleButton.collider.enabled = false;
	}

	/// <summary>
	/// Dismisses the panel and puts the button in state 1.
	/// </summary>
	public void Hide()
	{
		controlPanelManager.Dismiss(UIPanelManager.MENU_DIRECTION.RIGHT);
		
		toggleButton.SetToggleState(1);
	}
	
	/// <summary>
	/// Acts only while togglerEnabled is set. State 0 brings in the full panel from below, and
	/// state 1 dismisses the panel to the right.
	/// </summary>
	private void OnToggle()
	{
		if ( togglerEnabled )
		{
			if (toggleButton.StateNum == 0)
			{
				controlPanelManager.BringIn(controlPanelFull, UIPanelManager.MENU_DIRECTION.UP);
				
				buffsUIToggler.Hide();
			}
			else if (toggleButton.StateNum == 1)
			{
				controlPanelManager.Dismiss(UIPanelManager.MENU_DIRECTION.RIGHT);
				
				if (interactionInputManager)
				{
					interactionInputManager.enabled = true;
				}
			}
		}
	}
}
