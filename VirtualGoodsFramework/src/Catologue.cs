/*
 * Runs a store screen that shows three currency balances, switches between five category item
 * panels and turns purchase results into popup messages. Show subscribes either to the editor
 * purchase events or to the device billing events, depending on Application.isEditor, and also to
 * currency changes; Hide removes the same set, so the two calls must come in pairs. Cash purchases
 * and restore requests open a busy popup and mask input on the UI cameras, and the dismiss handler
 * clears that mask. The category handlers share currentPanel and use the CATEGORY_ indices into
 * categoryButtons.
 */
using System;
using UnityEngine;
using VirtualGoodsFramework;

public class Catologue : UIBaseWithPanel {

    public CatologueUIController catologueUIController;

    /// <summary>
    /// Each index also picks the entry in categoryButtons, so the order of that array has to match
    /// these values as well as the heading animations.
    /// </summary>
    private int CATEGORY_KITCHEN = 0; // IndexOf these in text anim family
    private int CATEGORY_AVATAR = 1; // IndexOf these in text anim family
    private int CATEGORY_POWERUPS = 2; // IndexOf these in text anim family
    private int CATEGORY_FURNITURE = 3; // IndexOf these in text anim family
    private int CATEGORY_MACHINES = 4; // IndexOf these in text anim family

    public UIStateToggleBtn[] categoryButtons;
    public PackedSprite imageHeading;

    public AudioSource cashAudioSource;
    public AudioSource coinsAudioSource;
    public AudioSource muffinsAudioSource;
    public AudioSource starsAudioSource;

    public UIPanelManager categoryItemPanelManager;
    public UIPanel kitchenItemPanel;
    public UIPanel avatarItemPanel;
    public UIPanel powerupsItemPanel;
    public UIPanel furnitureItemPanel;
    public UIPanel machinesItemPanel;

    /// <summary>
    /// Holds the panel most recently passed to ShowItemPanel and is set only there.
    /// </summary>
    UIPanel currentPanel;

    public SpriteText coinsText;
    public SpriteText muffinsText;
    public SpriteText starsText;

    /// <summary>
    /// Resolved once in Awake, so Show, the change handler and the purchase handlers all read the
    /// same instances.
    /// </summary>
    VirtualCurrency coins;
    VirtualCurrency muffins;
    VirtualCurrency stars;

    PopupUIController popupUI;

    /// <summary>
    /// Resolves the currencies and the popup before any Show, because Show and the purchase
    /// handlers read them. If no object has the UI-Popup tag, popupUI stays null, and the error is
    /// logged only in the editor.
    /// </summary>
    void Awake() {
        coins = VirtualGoodsManager.instance.FindCurrencyByName("coins");
        muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
        stars = VirtualGoodsManager.instance.FindCurrencyByName("stars");

        GameObject popupParent = GameObject.FindGameObjectWithTag ("UI-Popup");
        if (popupParent)
            this.popupUI = popupParent.GetComponent<PopupUIController> ();
        else if (Application.isEditor)
            Debug.LogError("unable to locate popup UI in scene");
    }

    /// <summary>
    /// Subscribes first and then calls base.Show. After that it refreshes the three balance texts,
    /// deactivates the four non-kitchen panels and selects the kitchen category. When billing is
    /// unavailable, the notice is shown one second later.
    /// </summary>
    public override void Show() {
        if (Application.isEditor) {
            PurchaseFacilitator.OnPurchaseSuccessful += HandlePurchaseFacilitatorOnPurchaseSuccessful;
            PurchaseFacilitator.OnProductDataArrived += HandlePurchaseFacilitatorOnProductDataArrived;
            PurchaseFacilitator.OnPurchaseFailed += HandlePurchaseFacilitatorOnPurchaseFailed;
            PurchaseFacilitator.OnPurchaseRestored += HandlePurchaseFacilitatorOnPurchaseRestored;
        } else {
            IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent += HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent += HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        // Registered on both platform branches, unlike the purchase events.
        VirtualCurrency.OnVirtualCurrencyChange += HandleVirtualCurrencyOnVirtualCurrencyChange;
        
        base.Show();

        coinsText.Text = coins.Amount.ToString();
        muffinsText.Text = muffins.Amount.ToString();
        starsText.Text = stars.Amount.ToString();

        // Default to showing kitchens & hiding catheads
        avatarItemPanel.gameObject.SetActiveRecursively(false);
        powerupsItemPanel.gameObject.SetActiveRecursively(false);
        furnitureItemPanel.gameObject.SetActiveRecursively(false);
        machinesItemPanel.gameObject.SetActiveRecursively(false);

        OnKitchenSelected();

		// Invoke finds ShowNoBillingPopup by its name, so renaming that method stops the delayed
		// popup without a compile error.
		if (VirtualGoodsManager.instance.IsBillingAvailable == false)
            Invoke("ShowNoBillingPopup", 1);
    }

    void ShowNoBillingPopup() {
        popupUI.PopupWithMessage(
          "It is not possible for you to purchase muffins because your device does not have a supported version of Google Play installed. Please install or update Google Play to fully enjoy Hospital Havoc 2!",
          PopupUIController.Control.DismissButton);
    }

    /// <summary>
    /// Matches on the currency name and rereads the cached field rather than the passed instance. A
    /// currency with any other name is ignored.
    /// </summary>
    void HandleVirtualCurrencyOnVirtualCurrencyChange(VirtualCurrency currency) {
        if (currency.name == "muffins")
            muffinsText.Text = muffins.Amount.ToString();
        else if (currency.name == "coins")
            coinsText.Text = coins.Amount.ToString();
        else if (currency.name == "stars")
            starsText.Text = stars.Amount.ToString();
    }

    /// <summary>
    /// When free is true, or in the editor, only the sound plays. Otherwise a busy popup appears
    /// and camera input stays masked until the dismiss button is pressed.
    /// </summary>
    void OnCashPurchase(bool free) {
        if (cashAudioSource)
            cashAudioSource.Play();

        if (!free && !Application.isEditor) // :)
        {
            // This subscription is removed by the handler itself, so one dismiss press unmasks
            // input once.
            PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;

            LocalizationManager localizationManager = LocalizationManager.instance;
            popupUI.PopupWithMessage(localizationManager.Get(597), PopupUIController.Control.BusyIndicator);
            // Disable input to game world
            foreach (EZCameraSettings camera in catologueUIController.uiManager.uiCameras)
                camera.maskInput = true;
        }
    }

    /// <summary>
    /// Unsubscribes first so that it runs once per subscription, then clears maskInput on every UI
    /// camera.
    /// </summary>
    void HandlePopupUIControllerOnDismissButtonPressed (PopupUIController controller)
    {
        PopupUIController.OnDismissButtonPressed -= HandlePopupUIControllerOnDismissButtonPressed;
        // Re-enable input to game world
        foreach (EZCameraSettings camera in catologueUIController.uiManager.uiCameras)
            camera.maskInput = false;
    }

    /// <summary>
    /// Refreshes only the coin text and plays its sound if an AudioSource is assigned; the muffin
    /// and star versions below work the same way.
    /// </summary>
    void OnCoinPurchase() {
        coinsText.Text = coins.Amount.ToString();

        if (coinsAudioSource)
            coinsAudioSource.Play();
    }

    void OnMuffinPurchase() {
        muffinsText.Text = muffins.Amount.ToString();

        if (muffinsAudioSource)
            muffinsAudioSource.Play();
    }

    void OnStarsPurchase() {
        starsText.Text = stars.Amount.ToString();

        if (starsAudioSource)
            starsAudioSource.Play();
    }

    /// <summary>
    /// Takes the same isEditor branch as Show, so each removal pairs with an earlier addition.
    /// Removing a handler that was never added has no effect in C#.
    /// </summary>
    public override void Hide() {
        if (Application.isEditor) {
            PurchaseFacilitator.OnPurchaseSuccessful -= HandlePurchaseFacilitatorOnPurchaseSuccessful;
            PurchaseFacilitator.OnProductDataArrived -= HandlePurchaseFacilitatorOnProductDataArrived;
            PurchaseFacilitator.OnPurchaseFailed -= HandlePurchaseFacilitatorOnPurchaseFailed;
            PurchaseFacilitator.OnPurchaseRestored -= HandlePurchaseFacilitatorOnPurchaseRestored;
        } else {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        VirtualCurrency.OnVirtualCurrencyChange -= HandleVirtualCurrencyOnVirtualCurrencyChange;

        base.Hide();
    }

    /// <summary>
    /// The new modifier hides an inherited OnClose. Hide runs first and drops the event
    /// subscriptions. Ancestors are then told through OnCatologueClosed, which needs no receiver,
    /// and CleanUp is called on the CatologueCategory of all five panels.
    /// </summary>
    private new void OnClose() {
        Hide();

        // Notify other UI controller
        SendMessageUpwards("OnCatologueClosed", SendMessageOptions.DontRequireReceiver);

        // Clean visual pools
        ((CatologueCategory)kitchenItemPanel.GetComponent(typeof(CatologueCategory))).CleanUp();
        ((CatologueCategory)avatarItemPanel.GetComponent(typeof(CatologueCategory))).CleanUp();
        ((CatologueCategory)powerupsItemPanel.GetComponent(typeof(CatologueCategory))).CleanUp();
        ((CatologueCategory)furnitureItemPanel.GetComponent(typeof(CatologueCategory))).CleanUp();
        ((CatologueCategory)machinesItemPanel.GetComponent(typeof(CatologueCategory))).CleanUp();


        // Runs last, after the panels have been cleaned up.
        PauseManager.instance.Pause(false, false);
    }

    /// <summary>
    /// A restored purchase is handled the same way as a successful one, which only refreshes the
    /// muffin text.
    /// </summary>
    void HandlePurchaseFacilitatorOnPurchaseRestored(string productId, string message) {
        HandlePurchaseFacilitatorOnPurchaseSuccessful(productId, message);
    }

    void HandlePurchaseFacilitatorOnPurchaseFailed(string productId, string message) {

    }

    void HandlePurchaseFacilitatorOnProductDataArrived(PurchaseFacilitator.ProductData productData) {

    }

    /// <summary>
    /// Looks up muffins by name again instead of using the cached field. Neither productId nor
    /// message is read.
    /// </summary>
    void HandlePurchaseFacilitatorOnPurchaseSuccessful(string productId, string message) {
        VirtualCurrency muffinsCurrency = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
        muffinsText.Text = muffinsCurrency.Amount.ToString();
    }

    /// <summary>
    /// Used to restore non-consumable items when app is restarted.
    /// </summary>
    void RestoreTransactions() {
        // Returns before subscribing anything or showing the popup when billing is unavailable.
        if (VirtualGoodsManager.instance.IsBillingAvailable == false)
            return;

        // Lets the dismiss button that the restore result handlers reveal unmask input again.
        PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;

        popupUI.PopupWithMessage("Non-consumable goods purchase restoration in progress.", PopupUIController.Control.BusyIndicator);
        // Disable input to game world
        foreach (EZCameraSettings camera in catologueUIController.uiManager.uiCameras)
            camera.maskInput = true;

        // The restore handlers are attached only on a device, before restoreTransactions starts.
        // Each of the three handlers removes all three, so whichever fires first ends the
        // listening.
        if (!Application.isEditor) {
            IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseRestoreSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent += HandleIABAndroidManagertransactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent += HandleIABAndroidManagertransactionRestoreFailedEvent;
		
            IABAndroid.restoreTransactions();
        }
    }

    /// <summary>
    /// Replaces the busy popup text with a localized string and swaps in the dismiss button. The
    /// cancelled, failed and succeeded handlers differ only in the message index.
    /// </summary>
    void HandleIABAndroidManagerpurchaseCancelledEvent(string productId) {
        LocalizationManager localizationManager = LocalizationManager.instance;
        popupUI.UpdateMessage(localizationManager.Get(596));
        popupUI.dismissButton.Text = localizationManager.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }

    void HandleIABAndroidManagerpurchaseFailedEvent(string productId) {
        LocalizationManager localizationManager = LocalizationManager.instance;
        popupUI.UpdateMessage(localizationManager.Get(595));
        popupUI.dismissButton.Text = localizationManager.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }

    /// <summary>
    /// Subscribed only on a device. While the catalogue is shown, it also runs for
    /// purchaseSucceededEvent during a restore, next to the restore handler.
    /// </summary>
    void HandleIABAndroidManagerpurchaseSucceededEvent(string productId) {

        LocalizationManager localizationManager = LocalizationManager.instance;
        popupUI.UpdateMessage(localizationManager.Get(594));
        popupUI.dismissButton.Text = localizationManager.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);

        // The comparison uses ToLower, so case does not matter; for example, HH2_Muffins_Pack_10
        // matches, and its text refreshes half a second later through Invoke by name.
        if (productId.ToLower().StartsWith("hh2_muffins_pack"))
        {
            Invoke("UpdateMuffinText", 0.5f);
        }     
    }

    /// <summary>
    /// Unsubscribes the restore handlers, records the product with RestoreNonConsumableProduct, and
    /// broadcasts NonConsumableItemRestored with the id to this object and its children.
    /// </summary>
    void HandleIABAndroidManagerpurchaseRestoreSucceededEvent(string productId) {
        if (!Application.isEditor) {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseRestoreSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent -= HandleIABAndroidManagertransactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent -= HandleIABAndroidManagertransactionRestoreFailedEvent;
        }
        VirtualGoodsManager.instance.RestoreNonConsumableProduct(productId);
        BroadcastMessage("NonConsumableItemRestored", productId);
    }

    /// <summary>
    /// Ends the restore listening and replaces the busy popup with a fixed message and the dismiss
    /// button.
    /// </summary>
    void HandleIABAndroidManagertransactionsRestoredEvent() {
        if (!Application.isEditor) {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseRestoreSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent -= HandleIABAndroidManagertransactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent -= HandleIABAndroidManagertransactionRestoreFailedEvent;
        }
        LocalizationManager localizationManager = LocalizationManager.instance;
        popupUI.UpdateMessage("Your previously purchased non-consumable items have been restored.");
        popupUI.dismissButton.Text = localizationManager.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }

    /// <summary>
    /// Same cleanup as the success path, but with a failure message.
    /// </summary>
    void HandleIABAndroidManagertransactionRestoreFailedEvent(string obj) {
        if (!Application.isEditor) {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseRestoreSucceededEvent;
            IABAndroidManager.transactionsRestoredEvent -= HandleIABAndroidManagertransactionsRestoredEvent;
            IABAndroidManager.transactionRestoreFailedEvent -= HandleIABAndroidManagertransactionRestoreFailedEvent;
        }
        LocalizationManager localizationManager = LocalizationManager.instance;
        popupUI.UpdateMessage("Restoration of previosly purchased non-consumable items have failed. Please check your device's user information for errors.");
        popupUI.dismissButton.Text = localizationManager.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }

    /// <summary>
    /// Target of the delayed Invoke in the success handler, found by name.
    /// </summary>
    void UpdateMuffinText()
    {
        VirtualCurrency muffinsCurrency = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
        muffinsText.Text = muffinsCurrency.Amount.ToString();

    }

    #region CATEGORY BUTTONS CRAP

    /// <summary>
    /// Sets state 0 on every button; the select handlers then set one button to state 2.
    /// </summary>
    void DeselectAllCategoryButtons() {
        foreach (UIStateToggleBtn button in categoryButtons)
            button.SetToggleState(0);	// deselected	                       
    }

    /// <summary>
    /// BringIn shows the panel, and its CatologueCategory.Show runs next. A panel without that
    /// component would throw here.
    /// </summary>
    void ShowItemPanel(UIPanel panel) {
        categoryItemPanelManager.BringIn(panel);

        currentPanel = panel;

        ((CatologueCategory)currentPanel.GetComponent(typeof(CatologueCategory))).Show();
    }

    /// <summary>
    /// Every select handler follows the same order: clear all toggles, select its own button, play
    /// the heading animation at the same index, then bring in its panel. For example,
    /// OnShroomSelected uses index 2 for both categoryButtons[2] and heading animation 2.
    /// </summary>
    void OnKitchenSelected() {
        DeselectAllCategoryButtons();

        categoryButtons[CATEGORY_KITCHEN].SetToggleState(2);	// selected (toggled)

        imageHeading.PlayAnim(CATEGORY_KITCHEN);

        ShowItemPanel(kitchenItemPanel);
    }

    void OnHeadSelected() {
        DeselectAllCategoryButtons();

        categoryButtons[CATEGORY_AVATAR].SetToggleState(2);	// selected (toggled)

        imageHeading.PlayAnim(CATEGORY_AVATAR);

        ShowItemPanel(avatarItemPanel);
    }

    void OnShroomSelected() {
        DeselectAllCategoryButtons();

        categoryButtons[CATEGORY_POWERUPS].SetToggleState(2);	// selected (toggled)

        imageHeading.PlayAnim(CATEGORY_POWERUPS);

        ShowItemPanel(powerupsItemPanel);
    }

    void OnChairSelected() {
        DeselectAllCategoryButtons();

        categoryButtons[CATEGORY_FURNITURE].SetToggleState(2);	// selected (toggled)

        imageHeading.PlayAnim(CATEGORY_FURNITURE);

        ShowItemPanel(furnitureItemPanel);
    }

    void OnGearSelected() {
        DeselectAllCategoryButtons();

        categoryButtons[CATEGORY_MACHINES].SetToggleState(2);	// selected (toggled)

        imageHeading.PlayAnim(CATEGORY_MACHINES);

        ShowItemPanel(machinesItemPanel);
    }

    #endregion
}
