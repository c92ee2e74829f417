using System;
using UnityEngine;
using VirtualGoodsFramework;
using PlayHaven;

/// <summary>
/// Class that handles receiving play haven purchase requests
/// </summary>
public class HandlePlayHavenPurchaseRequest : MonoBehaviour {

    /// <summary>
    /// Play haven manager for access to play haven features
    /// </summary>
    private PlayHavenManager playHaven;
    
    /// <summary>
    /// Virtual goods manager for access to in app purchases
    /// </summary>
    private VirtualGoodsManager vgm;
    
    /// <summary>
    /// the purchase from Play Haven
    /// </summary>
    private Purchase playHavenPurchase;
    
    /// <summary>
    /// save references to the play haven and virtual goods managers and attach a listener to 
    /// the play haven purchase request so we can check it when it comes back
    /// </summary>
	void Awake () {
        vgm = VirtualGoodsManager.instance;
        playHaven = PlayHavenManager.instance;
        // The handler stays attached for as long as this component exists, so every purchase
        // PlayHaven presents comes through here.
        playHaven.OnPurchasePresented += new PurchasePresentedTriggerHandler(HandlePlayHavenOnPurchasePresented);
	}

    /// <summary>
    /// when a play haven request comes back with a purchase to make, check the product id for validity
    /// and save the purchase while attaching listeners to the IAB system so we can resolve it appropriately when
    /// it comes back
    /// </summary>
    private void HandlePlayHavenOnPurchasePresented(int requestId, Purchase purchase)
    {
        // Kept so the IAB handlers, which receive only a string, can report against it. A second
        // presented purchase before the first resolves replaces it.
        playHavenPurchase = purchase;
        
        // Attached before the purchase call so a result raised from inside that call still reaches
        // the handlers.
        IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
        IABAndroidManager.purchaseFailedEvent += HandleIABAndroidManagerpurchaseFailedEvent;
        IABAndroidManager.purchaseCancelledEvent += HandleIABAndroidManagerpurchaseCancelledEvent;

        // Only these three exact, case-sensitive ids are bought as non-consumables. Any other id
        // containing "muffins" is bought as currency, and any remaining id starts no purchase.
        if ( purchase.productIdentifier == "hh2_levels_150" || purchase.productIdentifier == "hh2_skillpoints_100" || purchase.productIdentifier == "hh2_xp_25" )
        {
            if ( vgm.PurchaseNonConsumableProduct( purchase.productIdentifier ) )
            {
                 // When the call returns true the listeners come off at once, so no IAB result for
                 // this purchase is reported to PlayHaven from this class.
                 IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
                 IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
                 IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
            }
        }
        else if ( purchase.productIdentifier.Contains( "muffins" ) )
        {
            if ( vgm.PurchaseCurrency( purchase.productIdentifier ) )
            {
                 // Same rule as the non-consumable branch: a true return means nothing is reported
                 // back from here.
                 IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
                 IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
                 IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
            }
        }
    }

    /// <summary>
    /// If the purchase succeeds, remove the listeners from IAB and tell play haven that it tried to buy and it was
    /// successful
    /// </summary>
    private void HandleIABAndroidManagerpurchaseSucceededEvent(string obj)
    {
        // Every outcome removes all three listeners, so only the first IAB result after a
        // presented purchase is reported.
        IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
        IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
        IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        
        // Both requests carry the same resolution. The tracking call uses the purchase saved when
        // it was presented.
        playHaven.ProductPurchaseResolutionRequest( PurchaseResolution.Success );
        playHaven.ProductPurchaseTrackingRequest( playHavenPurchase, PurchaseResolution.Success );
    }

    /// <summary>
    /// If the purchase fails, remove the listeners and tell play haven that it tried to purchase unsuccessfully
    /// </summary>
    private void HandleIABAndroidManagerpurchaseFailedEvent(string obj)
    {
        IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
        IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
        IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        
        playHaven.ProductPurchaseResolutionRequest( PurchaseResolution.Generic_Error );
        playHaven.ProductPurchaseTrackingRequest( playHavenPurchase, PurchaseResolution.Generic_Error );
    }

    /// <summary>
    /// Process a cancelled purchase, remove listeners and notify play haven that the purchase was cancelled
    /// </summary>
    private void HandleIABAndroidManagerpurchaseCancelledEvent(string obj)
    {
        IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
        IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
        IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
        
        playHaven.ProductPurchaseResolutionRequest ( PurchaseResolution.Cancel );
        playHaven.ProductPurchaseTrackingRequest( playHavenPurchase, PurchaseResolution.Cancel );
    }

}
