/*
 * Base for screens that show by bringing panel in and hide by bringing stubPanel in instead.
 */
using UnityEngine;

public abstract class UIBaseWithPanel : MonoBehaviour {
	
	//
	// Inspector Variables
	//
	
	public UIPanelManager panelManager;
	
	public UIPanel stubPanel;
	public UIPanel panel;

	//
	// Methods
	//
	
	public virtual void Show() {
		panelManager.BringIn(panel);
	}

	public virtual void Hide() {
		panelManager.BringIn(stubPanel);
	}
}
