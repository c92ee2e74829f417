using System.Collections.Generic;
using UnityEngine;

public class PanelToolsBase : MonoBehaviour
{
	public UIPanelManager panelManager;
	public ButtonPowerupPanelController buttonPowerupPanelController;
	public UIButton selectedToolButton;

	/// <summary>
	/// Filled once. The pool is refilled only while empty, so selectors added later are not picked
	/// up.
	/// </summary>
	private List<ButtonToolSelector> selectors = new List<ButtonToolSelector>(6);

	private void Awake()
	{
		foreach( ButtonToolSelector selector in gameObject.GetComponentsInChildren( typeof(ButtonToolSelector) ) )
		{
			selectors.Add( selector );
		}

		SpecifyButtonStates();
	}

	public virtual void SpecifyButtonStates()
	{
		// (20120913) in case the panel is initally hidden, it will not have had a chance to build its selectors in its Awake()
		if ( selectors.Count == 0 )
		{
			foreach( ButtonToolSelector selector in gameObject.GetComponentsInChildren( typeof(ButtonToolSelector) ) )
			{
				selectors.Add( selector );
			}
		}

		foreach( ButtonToolSelector selector in selectors )
		{
			selector.UpdateState();
		}
	}

	public void Hide()
	{
		panelManager.BringIn(0);

		buttonPowerupPanelController.PanelHidden = true;
	}
}
