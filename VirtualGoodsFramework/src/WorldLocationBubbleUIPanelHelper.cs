/*
 * Controls which buttons the location bubble panel shows. OnEnable caches billing availability and
 * the help button's responder, disables Play and Scenarios, and hides the muffin, catalogue and
 * purchase buttons. LocationInteracted, the message WorldMapUIController sends to this panel, sets
 * the buttons up for the chosen location. OnLocationPurchaseSuccessful reveals Play once the shown
 * location has been bought.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class WorldLocationBubbleUIPanelHelper : MonoBehaviour {
	
	public SpriteText locationName;

	public UIButton buttonPlay;
	public UIButton buttonScenarios;
	public UIButton buttonMuffins;
	public UIButton buttonCatologue;
	public UIButton buttonHelp;
	
	public UIButton buttonMuffinsLocation;
	public UIButton buttonBuyLocation;

	public string defaultHelpUrl;
	
	private ButtonHelp helpButtonResponder;
	private WorldLocation selectedLocation = null;
	
	/// <summary>
	/// Read only in OnEnable, so a change in billing availability takes effect the next time the
	/// panel is enabled.
	/// </summary>
	private bool isBillingAvailable = true;

	void OnEnable() {
		isBillingAvailable = VirtualGoodsManager.instance.IsBillingAvailable;
		
		buttonPlay.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		buttonScenarios.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		buttonMuffins.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		buttonMuffins.gameObject.SetActiveRecursively(false);
		
		buttonCatologue.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		buttonCatologue.gameObject.SetActiveRecursively(false);
		
		buttonMuffinsLocation.gameObject.SetActiveRecursively(false);
		buttonBuyLocation.gameObject.SetActiveRecursively(false);
		
		// LocationInteracted writes to this responder, so OnEnable must run before any location is
		// shown.
		helpButtonResponder = buttonHelp.GetComponent<ButtonHelp>();
	}
	
	void LocationInteracted(WorldLocation location) {
		selectedLocation = location;
		
		locationName.Text = location.Name;
		
		bool playable = location.CanPlay;

		// Child 0 of each button is expected to carry the label's renderer, and the location's
		// showButtonLabels flag toggles it.
		buttonPlay.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonScenarios.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonMuffins.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonCatologue.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonHelp.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonMuffinsLocation.transform.GetChild(0).renderer.enabled = location.showButtonLabels;
		buttonBuyLocation.transform.GetChild(0).renderer.enabled = location.showButtonLabels;

		// An empty helpUrl on the location falls back to defaultHelpUrl set in the inspector.
		if(location.helpUrl.Length > 0) {
			helpButtonResponder.url = location.helpUrl;
		}
		else {
			helpButtonResponder.url = defaultHelpUrl;
		}
		
		buttonMuffinsLocation.gameObject.SetActiveRecursively(false);
		buttonBuyLocation.gameObject.SetActiveRecursively(false);
		
		buttonPlay.SetControlState(playable ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		
		ScenarioCorpus sysScenarios = GameManager.instance.ScenarioCorpus;
		// Scenarios is enabled only when three things hold: the location can be played, it has a
		// scene, and the scenario corpus has an entry for its healing center type.
		buttonScenarios.SetControlState((playable && location.scene.Length > 0 && sysScenarios.scenarios.ContainsKey(location.healingCenterType)) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		
		// A location with an empty scene swaps Play and Scenarios for Catalogue and Muffins.
		// Muffins stays disabled when billing was unavailable at enable time.
		if(location.scene.Length == 0) {
			buttonScenarios.gameObject.SetActiveRecursively(false);
			buttonPlay.gameObject.SetActiveRecursively(false);
			
			buttonCatologue.gameObject.SetActiveRecursively(true);
			buttonCatologue.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			
			buttonMuffins.gameObject.SetActiveRecursively(true);
			buttonMuffins.SetControlState(isBillingAvailable ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		}
		else {
			buttonCatologue.gameObject.SetActiveRecursively(false);
			buttonScenarios.gameObject.SetActiveRecursively(true);
			buttonPlay.gameObject.SetActiveRecursively(true);
			buttonMuffins.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Public entry point, so WorldMapUIController can refresh the bubble after buying a location.
	/// </summary>
	public void UpdateLocationBubble(WorldLocation location) {
		LocationInteracted(location);
	}
	
	void OnLocationPurchaseSuccessful(WorldLocation selectedLocation) {
		// The check is a reference comparison. A purchase for a location other than the one shown
		// leaves the bubble unchanged.
		if(this.selectedLocation == selectedLocation) {
			buttonMuffinsLocation.gameObject.SetActiveRecursively(false);
			buttonBuyLocation.gameObject.SetActiveRecursively(false);
			
			buttonPlay.gameObject.SetActiveRecursively(true);
			buttonPlay.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
}
