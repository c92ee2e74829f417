/*
 * Coordinates the world map UI around one selected location. A tap arrives through WorldLocation's
 * static event; it stores the location and slides the camera there. When the camera arrives, the
 * description and bubble panels are brought in and sent the location, and every location button is
 * disabled. Closing restores the buttons and raises OnLocationClosed. Other handlers use
 * selectedLocation: playing loads the scene through LoadLevelChainer, opening scenario selection,
 * and buying muffins or the location through VirtualGoodsManager. Outside the editor,
 * IABAndroidManager events report the store's result. Those handlers expect a location to have
 * been selected first.
 */
using UnityEngine;
using System;

public class WorldMapUIController : MonoBehaviour {

	public UIManager uiManager;
	
	/// <summary>
	/// BringIn of stubPanel hides the real content, and BringIn of panel shows it.
	/// </summary>
	[Serializable]
	public class UIPanelGrouping
	{
		public UIPanel stubPanel;
		public UIPanel panel;
		public UIPanelManager panelManager;
	}
	public UIPanelGrouping locationDescription;
	public UIPanelGrouping locationBubble;
	
	public GameObject characterUI;
	public ScenarioSelectionUI scenarioSelectionUI;
	
	/// <summary>
	/// Awake appends "_android" to the inspector value before any purchase uses it.
	/// </summary>
	public string muffinSkuToUse;
	
	public float speedToFade = 1.0f;
	
	public WelcomeUI welcomeUI;
	public float manualCameraSlideSpeed = 5.0f;
	
	// cache the interaction input manager so we can switch off input during location interactions
	private InteractionInputManager interactionInputManager;
	
	private WorldLocation selectedLocation = null;
	
	private LoadLevelChainer chainer = null;
	
	/// <summary>
	/// Set by OnMuffinsPurchaseThenUnlock. The location is then bought once muffins are bought: at
	/// once if PurchaseCurrency returns true, or in the store success handler otherwise.
	/// </summary>
	private bool unlockHospitalAfterMuffinPurchase;
	
	public Material[] materialsToFade;
	
	// delegates
	public delegate void WorldMapUIControllerHandler();
	/// <summary>
	/// These events are static, so a subscriber hears them from whichever controller raises them.
	/// </summary>
	public static event WorldMapUIControllerHandler OnLocationClosed;
	public static event WorldMapUIControllerHandler OnScenarioPanelClosed;
	
	private PopupUIController popupUI;
	
	void Awake() {
	// cache the input manager reference
		interactionInputManager = InteractionInputManager.instance;
		chainer = LoadLevelChainer.instance;
		
		// If no object has this tag, popupUI stays null, and the error is logged only in the
		// editor.
		GameObject popupUIGameObject = GameObject.FindGameObjectWithTag("UI-Popup");
		if(popupUIGameObject) {
			popupUI = popupUIGameObject.GetComponent<PopupUIController>();
		}
		else if(Application.isEditor) {
			Debug.LogError("unable to locate popup UI in scene");
		}
		
		// listening to world locations
		WorldLocation.OnWorldLocationInteraction += HandleWorldLocationOnWorldLocationInteraction;
		
		muffinSkuToUse+="_android";
		
		// init a white material
		foreach(Material mat in materialsToFade) {
			// Each Awake resets these materials' _MainColor to white.
			mat.SetColor("_MainColor", Color.white);
		}
	}

	void Start () {
		// The welcome panel shows only when showWelcomeUI agrees and Show(true) succeeds. While it
		// is up, map input and the character are switched off; otherwise the welcome object is
		// destroyed at once.
		if(showWelcomeUI() && welcomeUI.Show(true)) {
			interactionInputManager.enabled = false;
			characterUI.SetActiveRecursively(false);
		} else {
			DestroyImmediate(welcomeUI.gameObject);
		}
	}
	
	public bool HasALocationSelected
	{
		get {
			return selectedLocation != null;
		}
	}
	
	public void DeselectLocation() {
		locationDescription.panelManager.BringIn(0);
		locationBubble.panelManager.BringIn(0);
		selectedLocation = null;
	}
	
	public void SetVisibility(bool visible) {
		locationDescription.panelManager.gameObject.SetActiveRecursively(visible);
		locationBubble.panelManager.gameObject.SetActiveRecursively(visible);
	}
	
	/// <summary>
	/// Reads the current welcome day and the number of days to show; an empty stored string counts
	/// as 0. For example, day 2 of 7 returns true, while day 7 of 7, day -1 or a maximum of 0
	/// returns false. With no DataManager the result is false.
	/// </summary>
	public static bool showWelcomeUI() {
		DataManager dMgr = DataManager.instance;
		
		if(dMgr != null) {
			int dayOfWelcome = 0;
			String raw = dMgr.GetData(WelcomeUI.PREFS_WELCOME_KEY);
			if (raw.Length > 0) {
                dayOfWelcome = Convert.ToInt32(raw);
            }
			
			// check day 
			int daysToShow = 0;
			raw = dMgr.GetData(WelcomeUI.PREFS_WELCOMEMAX_KEY);
			if (raw.Length > 0) {
                daysToShow = Convert.ToInt32(raw);
            }
			
			// show the welcome panel while the day is within the number of days to show
			if(dayOfWelcome >= 0 && dayOfWelcome < daysToShow) {
				return true;
			}			
		}
		
		return false;
	}
	
	void OnDisable() {
		WorldLocation.OnWorldLocationInteraction -= HandleWorldLocationOnWorldLocationInteraction;
		InteractionInputManager.OnReachedManualLocation -= HandleInteractionInputManagerOnReachedManualLocation;
	}
	
	void HandleWorldLocationOnWorldLocationInteraction (WorldLocation location)
	{
		selectedLocation = location;
		
		// Subscribed once per tap. The handler unsubscribes itself on arrival, so each camera
		// slide opens the bubble once.
		InteractionInputManager.OnReachedManualLocation += HandleInteractionInputManagerOnReachedManualLocation;
		
		interactionInputManager.SlideCameraTo(selectedLocation.MapPosition, manualCameraSlideSpeed);
	}
	
	void HandleInteractionInputManagerOnReachedManualLocation (Vector3 position)
	{
		InteractionInputManager.OnReachedManualLocation -= HandleInteractionInputManagerOnReachedManualLocation;
		
		ShowBubbleAtSelectedLocation();
	}

	private void ShowBubbleAtSelectedLocation() {
		
		// Input is switched off 0.1 seconds later; OnLocationClose and
		// OnScenarioPanelCloseButtonPushed switch it back on.
		Invoke("DisableInteractionInputManager", 0.1f);
		
		// assign and show description panel
		locationDescription.panelManager.BringIn(locationDescription.panel);
		locationDescription.panel.SendMessage("LocationInteracted", selectedLocation);
		
		// assign and show bubble panel
		// position panel correctly
		Vector3 villagePosition = selectedLocation.Position;
		// The bubble keeps its own height but takes the location's x and z.
		Vector3 bubblePosition = new Vector3(villagePosition.x, locationBubble.panel.transform.position.y, villagePosition.z);
		locationBubble.panel.transform.position = bubblePosition;		
		
		locationBubble.panelManager.BringIn(locationBubble.panel);
		locationBubble.panel.SendMessage("LocationInteracted", selectedLocation);
		
		// Location buttons are disabled so no other location can be picked while the panels are
		// open.
		foreach(WorldLocation location in GetComponentsInChildren(typeof(WorldLocation))) {
			UIButton button = location.GetComponent(typeof(UIButton)) as UIButton;
			button.SetControlState(UIButton.CONTROL_STATE.DISABLED);	
		}
	}
	
	private void DisableInteractionInputManager() {
		interactionInputManager.enabled = false;
	}
	
	/// <summary>
	/// Undoes ShowBubbleAtSelectedLocation: it stubs out both panels, restores input and location
	/// buttons, clears the selection, then notifies listeners.
	/// </summary>
	private void OnLocationClose() {
		locationDescription.panelManager.BringIn(locationDescription.stubPanel);
		locationBubble.panelManager.BringIn(locationBubble.stubPanel);
		
		interactionInputManager.enabled = true;
		
		selectedLocation = null;
		
		foreach(WorldLocation location in GetComponentsInChildren(typeof(WorldLocation))) {
			UIButton button = location.GetComponent(typeof(UIButton)) as UIButton;
			button.SetControlState(UIButton.CONTROL_STATE.NORMAL);	
		}
		
		if(OnLocationClosed != null) {
			OnLocationClosed();
		}
	}
	
	private void OnLocationPlay() {
		
		// Sprite index 6 does nothing here. Every other location proceeds only when a
		// LoadLevelChainer instance was found in Awake.
		if(selectedLocation.spriteIndex == 6) {
		} else {
			if(chainer!=null) {
					
				// With a Music object, the music and UI fade over one second and the scene loads
				// after that second; without one, it loads at once with no fade.
				GameObject musicGameObject = GameObject.FindGameObjectWithTag("Music");
    			if (musicGameObject)
				{
		        	Music music = musicGameObject.GetComponent<Music>();
		       		music.FadeAway(1.0f);
					DissolveUI (1);
					Invoke("LoadWorldOut", 1.0f);
    			}
    			else 
				{
					LoadWorldOut(); 	
				}
			}
		}
	}
	
	/// <summary>
	/// Masks input on every UI camera under the "UI"-tagged object. It fades its sprites, except
	/// those named "WorldMap-Location...", and all its texts to transparent white over the given
	/// seconds. At the same time a new fadecover instance fades to opaque white.
	/// </summary>
	public static void DissolveUI(float seconds) {
		GameObject uiGO = GameObject.FindGameObjectWithTag("UI"); // all UI's must have this tag
		foreach(UIManager uiMgr in uiGO.GetComponentsInChildren<UIManager>()) {
			foreach(EZCameraSettings cam in uiMgr.uiCameras) {
				cam.maskInput = true;
			}
		}
		
		foreach(SpriteRoot sprite in uiGO.GetComponentsInChildren<SpriteRoot>())
		{
			if(!sprite.gameObject.name.StartsWith("WorldMap-Location")) {
				FadeSprite.Do(sprite, 
					EZAnimation.ANIM_MODE.To, 
					new Color(1f,1f,1f,0), 
					new EZAnimation.Interpolator(EZAnimation.linear), 
					seconds, 
					0, 
					null, 
					null);
			}
		}
		
		foreach(SpriteText text in uiGO.GetComponentsInChildren<SpriteText>()) 
		{
			FadeText.Do(text, 
				EZAnimation.ANIM_MODE.To, 
				new Color(1f,1f,1f,0), 
				new EZAnimation.Interpolator(EZAnimation.linear), 
				seconds, 
				0, 
				null, 
				null);
		}
		
		GameObject fadeCover = Instantiate(PrefabManager.instance.Find("fadecover")) as GameObject;
		FadeSprite.Do(fadeCover.GetComponent<PackedSprite>(),
				EZAnimation.ANIM_MODE.To,
				new Color(1,1,1,1),
				new EZAnimation.Interpolator(EZAnimation.linear),
				seconds,
				0,
				null,null);
	}
	
	private void LoadWorldOut() {
		// The target scene is handed to the chainer before the "loading-world-out" scene is
		// loaded.
		chainer.NextLevel = selectedLocation.scene;
    	Application.LoadLevel("loading-world-out");
	}
    
    private void OnCatologue() {
        Magazine.Show();
    }
	
	private void OnMuffinsPurchaseThenUnlock () {
		unlockHospitalAfterMuffinPurchase = true;
		OnMuffinsPurchase ();
	}
	
	/// <summary>
	/// Outside the editor, this subscribes to all three store outcome events before buying. If
	/// PurchaseCurrency returns false, the code waits: it shows a busy popup and masks UI input
	/// until the popup is dismissed. If it returns true, a pending location unlock happens at once.
	/// </summary>
	private void OnMuffinsPurchase () {
		if(!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent += HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent += HandleIABAndroidManagerpurchaseCancelledEvent;
		}
		
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		bool purchaseResult = vgm.PurchaseCurrency(muffinSkuToUse);
		if(!purchaseResult) {
			if(!Application.isEditor) {
				PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;
				
				LocalizationManager locMgr = LocalizationManager.instance;
				popupUI.PopupWithMessage(locMgr.Get(597), PopupUIController.Control.BusyIndicator);
				
				foreach(EZCameraSettings cam in uiManager.uiCameras) {
					cam.maskInput = true;
				}
			}
		} else {
			// The unlock flag stays set on this path; only the success handler clears it.
			if(unlockHospitalAfterMuffinPurchase) {
				OnLocationPurchase();
			}
		}
	}

	/// <summary>
	/// Each of the three outcome handlers removes all three subscriptions, so only the first
	/// outcome reported for a purchase is handled.
	/// </summary>
	void HandleIABAndroidManagerpurchaseCancelledEvent (string productId)
	{
		if(!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
		}
		
		// alert the user we have cancelled
		LocalizationManager locMgr = LocalizationManager.instance;
		popupUI.UpdateMessage(locMgr.Get(596));
		popupUI.dismissButton.Text = locMgr.Get(593);
		popupUI.ShowControl(PopupUIController.Control.DismissButton);
	}

	void HandleIABAndroidManagerpurchaseFailedEvent (string productId)
	{
		if(!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
		}
		
		// alert the user we have failed
		LocalizationManager locMgr = LocalizationManager.instance;
		popupUI.UpdateMessage(locMgr.Get(595));
		popupUI.dismissButton.Text = locMgr.Get(593);
		popupUI.ShowControl(PopupUIController.Control.DismissButton);
	}

	void HandleIABAndroidManagerpurchaseSucceededEvent (string productId)
	{
		if(!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
		}
		
		// do we set the flag to allow muffin purchase with unlock
		if(unlockHospitalAfterMuffinPurchase) {
			OnLocationPurchase();
			unlockHospitalAfterMuffinPurchase = false;
		}
		
		// alert the user
		LocalizationManager locMgr = LocalizationManager.instance;
		popupUI.UpdateMessage(locMgr.Get(594));
		popupUI.dismissButton.Text = locMgr.Get(593);
		popupUI.ShowControl(PopupUIController.Control.DismissButton);
	}

	/// <summary>
	/// Unsubscribes itself and unmasks UI input, which was masked while the purchase was waiting.
	/// </summary>
	void HandlePopupUIControllerOnDismissButtonPressed (PopupUIController controller)
	{
		PopupUIController.OnDismissButtonPressed -= HandlePopupUIControllerOnDismissButtonPressed;
		
		foreach(EZCameraSettings cam in uiManager.uiCameras) {
			cam.maskInput = false;
		}
	}
	
	/// <summary>
	/// Hands off to the WorldInitializer's purchase modal, and does nothing when the scene has no
	/// WorldInitializer.
	/// </summary>
	private void OnLocationColdPurchase () {
		WorldInitializer wi = FindObjectOfType(typeof(WorldInitializer)) as WorldInitializer;
		
		if(wi != null) {
			wi.PresentHospitalPurchaseModal();
		}
	}
	
	/// <summary>
	/// Only the first price in muffins counts. If the balance covers it, the good is bought and the
	/// cost spent; the bubble is refreshed and OnLocationPurchaseSuccessful is broadcast to this
	/// object and its children. For example, a cost of 50 with 30 muffins buys nothing and leaves
	/// the loop.
	/// </summary>
	private void OnLocationPurchase() {
		
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		VirtualGoodsFramework.VirtualGood factsGood = vgm.FindGoodByName(selectedLocation.virtualGoodId);
		if(factsGood != null) {
			foreach (VirtualGoodsFramework.Price p in factsGood.prices) {
				
				if(p.currency == "muffins") {
					VirtualGoodsFramework.VirtualCurrency muffinCurrency = vgm.FindCurrencyByName("muffins");
					
					if(muffinCurrency.Amount >= p.cost) {
						factsGood.Buy("muffins");
						muffinCurrency.Spend(p.cost);
						WorldLocationBubbleUIPanelHelper bubbleHelper = GetComponentInChildren(typeof(WorldLocationBubbleUIPanelHelper)) as WorldLocationBubbleUIPanelHelper;
						bubbleHelper.UpdateLocationBubble(selectedLocation);
						
						gameObject.BroadcastMessage("OnLocationPurchaseSuccessful", selectedLocation);
					}
					
					break;
				}
			} 
		} else {
			Debug.LogError("unable to find virtual good: "+selectedLocation.virtualGoodId);
		}
	}
	
	private void OnScenarioPanelOpenButtonPushed() {
		// Panels and character are hidden only when Show reports success; otherwise the map stays
		// as it was.
		if(scenarioSelectionUI.Show(true, selectedLocation)) {
			locationDescription.panelManager.BringIn(locationDescription.stubPanel);
			locationBubble.panelManager.BringIn(locationBubble.stubPanel);
			
			// disable the character
			characterUI.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Mirrors OnLocationClose: it hides the scenario panel instead of the stubbed panels,
	/// re-enables the character, and raises OnScenarioPanelClosed.
	/// </summary>
	private void OnScenarioPanelCloseButtonPushed() {
		scenarioSelectionUI.Show(false, selectedLocation);
		
		// enable the character
		characterUI.SetActiveRecursively(true);
		
		interactionInputManager.enabled = true;
		
		selectedLocation = null;
		
		foreach(WorldLocation location in GetComponentsInChildren(typeof(WorldLocation))) {
			UIButton button = location.GetComponent(typeof(UIButton)) as UIButton;
			button.SetControlState(UIButton.CONTROL_STATE.NORMAL);	
		}
		
		if(OnScenarioPanelClosed != null) {
			OnScenarioPanelClosed();
		}
	}
}
