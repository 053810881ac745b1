/*
 * Connects the game to Google Play billing through GoogleIAB. Start initializes billing and
 * queries the four coin products, and Purchase and Restore start new requests. Results arrive as
 * GoogleIABManager events, which are subscribed in OnEnable. Both successful purchases and
 * inventory results go through checkPurchase, which grants the item or the coins. The static
 * isSuccess and inAppProgress flags hold the outcome of the latest request as shared state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AndroidInApp : MonoBehaviour
{
    /// <summary>
    /// Set true by checkPurchase for a recognized product, and cleared by a failed purchase or an
    /// inventory result.
    /// </summary>
    public static bool isSuccess;
    /// <summary>
    /// True while a request is pending, so it stays set until the first inventory result or
    /// purchase outcome arrives.
    /// </summary>
    public static bool inAppProgress = true;

    protected void Start()
    {
        String key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(key);
        // Coin purchases that are owned but not yet consumed come back in the inventory result,
        // where checkPurchase credits them and then consumes them.
        GoogleIAB.queryInventory(new string[] { Game.ios100KCoins, Game.ios300KCoins, Game.ios1MCoins, Game.ios3MCoins });
        DontDestroyOnLoad(gameObject);
    }

    public static void Purchase(string productID)
    {
        // Cleared again by the failure handler or, for a recognized product, by checkPurchase.
        inAppProgress = true;
        GoogleIAB.purchaseProduct(productID);
    }

    public static void Restore()
    {
        inAppProgress = true;
        // Only the non-consumable product is queried, and if it is owned, checkPurchase sets
        // PurchasedCheck again.
        GoogleIAB.queryInventory(new string[] { Game.iosID });
    }

    protected void OnEnable()
    {
        // Removed again in OnDisable so the static events stop calling into a disabled or
        // destroyed object.
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManagerqueryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += HandleGoogleIABManagerconsumePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += HandleGoogleIABManagerPurchaseFailedEvent;
    }


    protected void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManagerqueryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= HandleGoogleIABManagerconsumePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= HandleGoogleIABManagerPurchaseFailedEvent;
    }

    void BillingSupportedEvent()
    {
    }


    void BillingNotSupportedEvent(string error)
    {
    }

    void HandleGoogleIABManagerPurchaseFailedEvent(string error)
    {
        isSuccess = false;
        inAppProgress = false;
    }

    /// <summary>
    /// Both flags are reset before the loop, so an empty owned list ends the request with isSuccess
    /// false; each owned purchase then goes through checkPurchase.
    /// </summary>
    void HandleGoogleIABManagerqueryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        isSuccess = false;
        inAppProgress = false;
        foreach (var purchase in arg1)
        {
            print("$$$$$$$$$$$$$$ own " + purchase.productId);
            checkPurchase(purchase);
        }
    }

    void HandleGoogleIABManagerconsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    void HandleIABAndroidManagerpurchaseSucceededEvent(GooglePurchase purchase)
    {
        checkPurchase(purchase);
    }

    /// <summary>
    /// Each matching branch sets both flags and applies its grant; for example, Game.ios300KCoins
    /// adds 300000 to moneys and saves. An unmatched ID changes no flags but is still consumed and
    /// logged.
    /// </summary>
    void checkPurchase(GooglePurchase purchase)
    {
        string productID = purchase.productId;
        Debug.Log("$$$$$$$$$$$$$$$$$purchaseSucceededEvent: " + productID);

        if (productID == Game.iosID)
        {
            isSuccess = true;
            inAppProgress = false;
            Game.sharedGame.PurchasedCheck = true;
        }

        if (productID == Game.ios100KCoins)
        {
            isSuccess = true;
            inAppProgress = false;
            Controller.sharedController.moneys += 100000;
            Controller.sharedController.Save();
        }

        if (productID == Game.ios300KCoins)
        {
            isSuccess = true;
            inAppProgress = false;
            Controller.sharedController.moneys += 300000;
            Controller.sharedController.Save();
        }

        if (productID == Game.ios1MCoins)
        {
            isSuccess = true;
            inAppProgress = false;
            Controller.sharedController.moneys += 1000000;
            Controller.sharedController.Save();
        }

        if (productID == Game.ios3MCoins)
        {
            isSuccess = true;
            inAppProgress = false;
            Controller.sharedController.moneys += 3000000;
            Controller.sharedController.Save();
        }

        // Coin products are consumed so they can be bought again and are not credited again by
        // later inventory queries, while Game.iosID stays owned.
        if (productID != Game.iosID) GoogleIAB.consumeProduct(productID);
        Google.analytics.logEventAction("IAP Success " + productID);
        Game.sharedGame.anyItemPurchase = true;
    }

}
