/*
 * Sets up the world map scene in Awake: it finds the popup controller, spawns the music prefab,
 * schedules a store review prompt once per run and, while a saved reminder flag is unset, looks
 * for a hospital the player's level has unlocked but who does not yet own it. When one is found it
 * blocks map input and shows a yes/no popup. If the player has enough muffins, yes spends them on
 * the hospital; otherwise yes first buys a muffin pack through VirtualGoodsManager, and on device
 * it waits for IABAndroidManager's success, failure or cancel event. Handlers on the static popup
 * and billing events are added per prompt, and each handler removes the handlers of its own step
 * when it fires. Listeners to OnWorldInitialized are told once that setup has run.
 */
using UnityEngine;

public class WorldInitializer : MonoBehaviour
{
    public delegate void WorldInitializerHandler();
    /// <summary>
    /// Raised at the end of every Awake; static, so listeners need no reference to the instance.
    /// </summary>
    public static event WorldInitializerHandler OnWorldInitialized;
    
    /// <summary>
    /// This and hoursBetweenRatePrompts are handed straight to askForReview in RateRequest.
    /// </summary>
    public int launchCountBeforeRate = 5;
    public int hoursBetweenRatePrompts = 12;
    public LocalizedTags.Text rateTitle;
    public LocalizedTags.Text rateMessage;
    public string iTunesURL;
    public string androidAppPackageName;
    /// <summary>
    /// Parallel to hospitalUnlockLevels: entry i is the good checked once the player reaches level
    /// i.
    /// </summary>
    public string[] hospitalVgfIds;
    public int[] hospitalUnlockLevels;
    /// <summary>
    /// Muffin pack SKU; Awake appends "_android" to the inspector value before any purchase reads
    /// it.
    /// </summary>
    public string muffinSkuToUse;
    
    /// <summary>
    /// Static, so it survives scene loads and the review prompt is scheduled only on the first
    /// Awake of a run.
    /// </summary>
    private static bool hasTriedToRate = false;
    /// <summary>
    /// Hospital picked by DetectIfCanPurchaseNewHospital; PurchaseAvailableHospital buys it and
    /// sets it back to null.
    /// </summary>
    private VirtualGoodsFramework.VirtualGood availableHospital;
    /// <summary>
    /// Stays null when no object is tagged UI-Popup, and then the hospital prompt is skipped.
    /// </summary>
    private PopupUIController popupUI;
    
    private void Awake()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("UI-Popup");
        if(obj)
        {
            popupUI = obj.GetComponent<PopupUIController>();
        }
        if(GameManager.instance.enableMusic)
        {
            GameObject musicObj = PrefabManager.instance.Find("music");
            if(musicObj)
            {
                GameObject.Instantiate(musicObj);
            }
            else if(Application.isEditor)
            {
                Debug.LogWarning("unable to locate music object in prefab manager");
            }
        }
        
        // request a rate to ensure player's continue engaging with our app
        if(!hasTriedToRate)
        {
            hasTriedToRate = true;
            // Invoked by name one second later, so the review call does not run inside Awake.
            Invoke("RateRequest", 1.0f);
        }
        
        // detect if there are any hospitals that can be purchased, so long as the welcome ui isn't active and we haven't prompted before
        if(!WorldMapUIController.showWelcomeUI() && PlayerPrefs.GetInt("hospital_buy_reminder", 0) == 0)
        {
            // Once the flag is 1 this automatic check no longer runs; PresentHospitalPurchaseModal
            // still runs it on demand.
            Invoke("DetectIfCanPurchaseNewHospital", 1.0f);
        }
        
        muffinSkuToUse += "_android";
        
        if(OnWorldInitialized != null)
        {
            OnWorldInitialized();
        }
    }
    
    private void OnDisable()
    {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToUnlock;
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToBuyThenUnlock;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
    }
    
    private void RateRequest()
    {
        LocalizationManager localization = LocalizationManager.instance;
        EtceteraAndroid.askForReview(launchCountBeforeRate, 1, hoursBetweenRatePrompts, localization.Get(rateTitle), localization.Get(rateMessage), androidAppPackageName, false);
    }
    
    /// <summary>
    /// Public entry that runs the hospital check at once, without the reminder flag or the delay.
    /// </summary>
    public void PresentHospitalPurchaseModal()
    {
        DetectIfCanPurchaseNewHospital();
    }
    
    /// <summary>
    /// Picks the first hospital in array order that is unlocked by level and has quantity 0, then
    /// prompts for it with one of two popups according to whether the player can afford it.
    /// </summary>
    private void DetectIfCanPurchaseNewHospital()
    {
        availableHospital = null;
        int level = GameManager.instance.Level;
        // Example: levels {1, 10, 20}, player level 12, owned quantities {1, 0, 0} gives index 0
        // skipped as owned, index 1 chosen and the loop stops.
        for(int i = 0; i < hospitalUnlockLevels.Length; i++)
        {
            if(level >= hospitalUnlockLevels[i])
            {
                VirtualGoodsFramework.VirtualGood virtualGood = VirtualGoodsManager.instance.FindGoodByName(hospitalVgfIds[i]);
                // Goods not found in the manager, or already owned, are passed over and the scan
                // goes on.
                if(virtualGood != null  && virtualGood.quantity == 0)
                {
                    availableHospital = virtualGood;
                    break;
                }
            }
        }
        
        // if there is an available hospital, show popup prompting user
        if(availableHospital != null)
        {
            if(Application.isEditor)
            {
                Debug.Log("hospital is available for purchase: " + availableHospital.id);
            }
            
            // With no popup the flag is still saved, so the automatic check does not keep
            // retrying.
            if(popupUI == null)
            {
                PlayerPrefs.SetInt("hospital_buy_reminder", 1);
                return;
            }
            
            // Map input is blocked before the popup; every yes, no or dismiss path calls
            // EnableWorldMapUI(true) again.
            EnableWorldMapUI(false);
            
            int muffins = GameManager.instance.Muffins;
            int muffinCost = availableHospital.GetPrice("muffins");
            // Affordable branch: yes spends muffins directly. Example: 60 muffins against a cost
            // of 50 takes this branch.
            if(muffins >= muffinCost)
            {
                string message = LocalizationManager.instance.Get(890);
                message = message.Replace("${hospital}", availableHospital.displayName);
                message = message.Replace("${muffins}", muffinCost.ToString());
                popupUI.PopupWithMessage(message, PopupUIController.Control.YesNo);
                PopupUIController.OnYesPressed += HandlePopupUIControllerOnYesPressedToUnlock;
                PopupUIController.OnNoPressed += HandlePopupUIControllerOnNoPressed;
            }
            else
            {
                string message = LocalizationManager.instance.Get(891);
                message = message.Replace("${hospital}", availableHospital.displayName);
                // Shows the shortfall; with 30 muffins and a cost of 50 the message shows 20.
                message = message.Replace("${muffins}", (muffinCost - muffins).ToString());
                popupUI.PopupWithMessage(message, PopupUIController.Control.YesNo);
                PopupUIController.OnYesPressed += HandlePopupUIControllerOnYesPressedToBuyThenUnlock;
                PopupUIController.OnNoPressed += HandlePopupUIControllerOnNoPressed;
            }
            
            // save reminder state
            PlayerPrefs.SetInt("hospital_buy_reminder", 1);
        }
    }
    
    /// <summary>
    /// Blocks or restores map interaction: it masks input on every world map UI camera and toggles
    /// the interaction input manager.
    /// </summary>
    private void EnableWorldMapUI(bool enable)
    {
        // enable/disable controls and camera interaction
        WorldMapUIController control = FindObjectOfType(typeof(WorldMapUIController)) as WorldMapUIController;
        if(control)
        {
            // Sent on every call, whether enabling or disabling.
            control.SendMessage("OnLocationClose");
            foreach(EZCameraSettings cam in control.uiManager.uiCameras)
            {
                cam.maskInput = !enable;
            }
        }
        InteractionInputManager.instance.enabled = enable;
    }
    
    /// <summary>
    /// Yes when the hospital is affordable: drops all three popup handlers so a later popup cannot
    /// reach them, buys the hospital, then unblocks the map.
    /// </summary>
    private void HandlePopupUIControllerOnYesPressedToUnlock(PopupUIController controller)
    {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToUnlock;
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToBuyThenUnlock;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
        
        PurchaseAvailableHospital();
        EnableWorldMapUI(true);
    }
    
    /// <summary>
    /// Does nothing when availableHospital is null, so a repeated call cannot buy twice.
    /// </summary>
    private void PurchaseAvailableHospital()
    {
        if(availableHospital != null)
        {
            // Buy returns an amount, which is then spent from the muffins currency.
            int val = availableHospital.Buy("muffins");
            VirtualGoodsFramework.VirtualCurrency muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
            muffins.Spend(val);
            // Hides the renderer of the first sign whose locationId matches the hospital id; other
            // signs are left alone.
            Object[] signs = FindObjectsOfType(typeof(WorldLocationSign));
            foreach(WorldLocationSign sign in signs)
            {
                if(sign.locationId == availableHospital.id)
                {
                    sign.renderer.enabled = false;
                    break;
                }
            }
            availableHospital = null;
        }
    }
    
    /// <summary>
    /// Yes when muffins fall short: asks VirtualGoodsManager to buy the muffin pack, then unlocks
    /// the hospital either at once or after the billing result.
    /// </summary>
    private void HandlePopupUIControllerOnYesPressedToBuyThenUnlock(PopupUIController controller)
    {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToUnlock;
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToBuyThenUnlock;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
        
        // purchase the muffins
        if(!Application.isEditor)
        {
            // Subscribed before PurchaseCurrency is called, so the handlers are in place for
            // whatever result the billing events report.
            IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent += HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent += HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        
        VirtualGoodsManager manager = VirtualGoodsManager.instance;
        // A true result unlocks at once; on device a false result means waiting for a billing
        // event behind a busy popup, while in the editor the hospital is unlocked anyway.
        bool success = manager.PurchaseCurrency(muffinSkuToUse);
        if(!success)
        {
            // show some indication that it is busy
            if(!Application.isEditor)
            {
                // The dismiss button shown by the billing handlers leads back here to unblock the
                // map.
                PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;
                LocalizationManager loc = LocalizationManager.instance;
                popupUI.PopupWithMessage(loc.Get(597), PopupUIController.Control.BusyIndicator);
            }
            else
            {
                PurchaseAvailableHospital();
                EnableWorldMapUI(true);
            }
        }
        else
        {
            PurchaseAvailableHospital();
            EnableWorldMapUI(true);
        }
    }
    
    /// <summary>
    /// Closes the billing wait: drops the dismiss and billing handlers, so a later billing result
    /// is ignored, and unblocks the map.
    /// </summary>
    private void HandlePopupUIControllerOnDismissButtonPressed(PopupUIController controller)
    {
        PopupUIController.OnDismissButtonPressed -= HandlePopupUIControllerOnDismissButtonPressed;
        if(!Application.isEditor)
        {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        EnableWorldMapUI(true);
    }
    
    /// <summary>
    /// No on either popup: drops the yes and no handlers and unblocks the map without buying.
    /// </summary>
    private void HandlePopupUIControllerOnNoPressed(PopupUIController controller)
    {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToUnlock;
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressedToBuyThenUnlock;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
        EnableWorldMapUI(true);
    }
    
    /// <summary>
    /// Billing cancelled: drops the billing handlers, changes the popup text and offers the dismiss
    /// button; the hospital is not bought.
    /// </summary>
    private void HandleIABAndroidManagerpurchaseCancelledEvent(string productId)
    {
        if(!Application.isEditor)
        {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        LocalizationManager loc = LocalizationManager.instance;
        popupUI.UpdateMessage(loc.Get(596));
        popupUI.dismissButton.Text = loc.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }
    
    /// <summary>
    /// Billing failed: same cleanup and dismiss button as a cancel, with a different message.
    /// </summary>
    private void HandleIABAndroidManagerpurchaseFailedEvent(string productId)
    {
        if(!Application.isEditor)
        {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        LocalizationManager loc = LocalizationManager.instance;
        popupUI.UpdateMessage(loc.Get(595));
        popupUI.dismissButton.Text = loc.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }
    
    /// <summary>
    /// Billing succeeded: drops the billing handlers, spends muffins on the hospital, then offers
    /// dismiss; the map is unblocked only when dismiss is pressed.
    /// </summary>
    private void HandleIABAndroidManagerpurchaseSucceededEvent(string productId)
    {
        if(!Application.isEditor)
        {
            IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        }
        PurchaseAvailableHospital();
        LocalizationManager loc = LocalizationManager.instance;
        popupUI.UpdateMessage(loc.Get(594));
        popupUI.dismissButton.Text = loc.Get(593);
        popupUI.ShowControl(PopupUIController.Control.DismissButton);
    }
}
