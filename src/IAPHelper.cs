/*
 * Wraps Unity IAP for Google Play consumables behind a lazily created singleton whose constructor
 * registers the catalogue and starts asynchronous initialization. Callers go through purchaseItem,
 * which refuses while another purchase is running or before OnInitialized has stored the
 * controller, and keeps one handler for the pending purchase. ProcessPurchase or OnPurchaseFailed
 * then reports the outcome to that handler and clears both it and the in-progress flag, so each
 * handler hears at most one store result. First-seen receipts are also reported to the Together
 * SDK and AppsFlyer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPHelper : IStoreListener
{
    private static IAPHelper iapInstance;

    IStoreController controller; // The Unity Purchasing system.
    /// <summary>
    /// Set only once a matching product is launched, and cleared by every purchase outcome; while
    /// true it blocks overlapping purchases.
    /// </summary>
    bool isPurchaseInProgress;
    /// <summary>
    /// Stays false if initialization fails, so purchaseItem keeps rejecting requests.
    /// </summary>
    bool isInitialized;
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        isInitialized = true;
    }
    /// <summary>
    /// Private so instances come only from Instance; construction immediately starts store
    /// initialization through init.
    /// </summary>
    private IAPHelper()
    {
        init();
    }
    public static IAPHelper Instance
    {
        get { 
            // First access creates the helper and thereby starts initialization; later accesses
            // return the same object.
            if(iapInstance == null){
                iapInstance = new IAPHelper();
            }
            return iapInstance;
        }
        
    }

    public bool isPurchaseing
    {
        get
        { 
            return isPurchaseInProgress;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        
        Debug.Log("Billing failed to initialize!");
        // Only logs the reason; isInitialized stays false and no retry is made here.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public delegate void iapEventHandler(object sender,IAPEventArgs e);

    /// <summary>
    /// Carries an outcome to a purchase caller: result is false for requests rejected inside
    /// purchaseItem and true for outcomes reported by the store callbacks, including failures.
    /// </summary>
    public class IAPEventArgs : EventArgs
    {
        public enum IAPEventCode
        {
            IAP_NONE,
            IAP_SUCCESS,
            IAP_CANCEL,
            IAP_FAILED,
            IAP_UNKNOWN
        }
        public IAPEventCode eventCode;
        public string eventMsg;
        public bool result;
        public IAPEventArgs(bool result, IAPEventCode code,string msg)
        {
            this.result = result;
            eventCode = code;
            eventMsg = msg;
        }
    }

    /// <summary>
    /// Callback for the single purchase in flight; set only when purchaseItem launches a purchase
    /// and nulled after its outcome.
    /// </summary>
    private iapEventHandler handler;

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (handler != null)
        {
            IAPEventArgs args = new IAPEventArgs(true, IAPEventArgs.IAPEventCode.IAP_FAILED, p.ToString());
            handler(this, args);
        }
        // Reset after notifying so a later purchase can start and this handler is not called
        // again.
        isPurchaseInProgress = false;
        handler = null;

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        string currency = e.purchasedProduct.metadata.isoCurrencyCode;
        // The receipt is JSON whose Payload field is itself a JSON string; the signature inside it
        // is the key used to detect a receipt seen before.
        var result = MiniJsonExtensions.HashtableFromJson(e.purchasedProduct.receipt);
        Debug.Log("payload" + result["Payload"].ToString());
        var result2 = MiniJsonExtensions.HashtableFromJson(result["Payload"].ToString());
        Debug.Log ("signature" +result2["signature"].ToString ());
        // A signature already saved in PlayerPrefs means this receipt was processed before: the
        // caller gets IAP_FAILED with "already owned!" and the transaction is still returned as
        // Complete.
        if (PlayerPrefs.HasKey (result2 ["signature"].ToString ()))
        {
            if (handler != null)
            {
                IAPEventArgs SucessArgs = new IAPEventArgs(true, IAPEventArgs.IAPEventCode.IAP_FAILED, "already owned!");
				handler(this, SucessArgs);
			}
            isPurchaseInProgress = false;
            handler = null;
            return PurchaseProcessingResult.Complete;
        }
        // Recorded before notifying the handler, so a redelivery of the same receipt takes the
        // branch above.
        PlayerPrefs.SetInt (result2 ["signature"].ToString (), 1);
        if (handler != null)
        {
            IAPEventArgs SucessArgs = new IAPEventArgs(true, IAPEventArgs.IAPEventCode.IAP_SUCCESS, e.purchasedProduct.receipt );
            handler(this, SucessArgs);
        }

        isPurchaseInProgress = false;
        handler = null;

        // playerState is read before this method sets it to 2, so a purchase made while it is not
        // yet 2 is tagged TGNonPayingUser and any later one TGSmallPaymentUser.
        Together.TGPayingUser payType = Together.TGPayingUser.TGNonPayingUser;
        if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == 2)
        {
            payType = Together.TGPayingUser.TGSmallPaymentUser;
        }
        Together.TGSDK.TagPayingUser(payType, e.purchasedProduct.metadata.isoCurrencyCode, (float)e.purchasedProduct.metadata.localizedPrice, 0);
        BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(2);
        Together.TGSDK.PaymentCounter(e.purchasedProduct.definition.id, e.purchasedProduct.definition.storeSpecificId, e.purchasedProduct.transactionID, e.purchasedProduct.metadata.isoCurrencyCode, (float)e.purchasedProduct.metadata.localizedPrice, 1, 1, 1);
        Debug.Log("tgsdk payment counter " + e);

        // The AppsFlyer event carries the same identifiers as the payment counter, with the price
        // sent as its string form.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("id", id);
        dic.Add("store_specific_id", e.purchasedProduct.definition.storeSpecificId);
        dic.Add("transaction_id", e.purchasedProduct.transactionID);
        dic.Add("iso_currency_code", currency);
        dic.Add("localized_price", e.purchasedProduct.metadata.localizedPrice.ToString());
        AppsFlyer.trackRichEvent("event_purchase", dic);
        // Complete is returned on both paths, so no purchase is left pending for redelivery.
        return PurchaseProcessingResult.Complete;
    }

    public void init()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        // Each catalogue id maps to a Google Play store-specific id; purchaseItem matches against
        // that store-specific id, not the catalogue id.
        builder.AddProduct ("diamond1", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond1", GooglePlay.Name } });
        builder.AddProduct ("diamond6", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond6", GooglePlay.Name } });
        builder.AddProduct ("diamond18", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond18", GooglePlay.Name } });
        builder.AddProduct ("diamond30", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond30", GooglePlay.Name } });
        builder.AddProduct ("diamond98", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond98", GooglePlay.Name } });
        builder.AddProduct ("diamond328", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond328", GooglePlay.Name } });
        builder.AddProduct ("diamond648", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.diamond648", GooglePlay.Name } });
        builder.AddProduct ("monthcard", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.monthcard", GooglePlay.Name } });
        builder.AddProduct ("removead", ProductType.Consumable, new IDs (){ { "com.alnodex.zombie.removead", GooglePlay.Name } });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize (this, builder);



    }
    public void purchaseItem(string id, iapEventHandler handler)
    {
        // Rejections here call the given handler with result false and leave the stored handler of
        // the running purchase untouched.
        if (isPurchaseInProgress)
        {
			
            if (handler != null)
            {
                handler(this, new IAPEventArgs(false, IAPEventArgs.IAPEventCode.IAP_FAILED, "another purchase is in progress"));
            }
            return;
        }

        if (!isInitialized)
        {
            if (handler != null)
            {
                handler(this, new IAPEventArgs(false, IAPEventArgs.IAPEventCode.IAP_FAILED, "initialization is  not finish"));
            }
            return;
        }
        Debug.Log("begin find product");
        // Matches on storeSpecificId, so callers must pass the full Google Play id registered in
        // init.
        foreach (Product p in controller.products.all)
        {
            Debug.Log(p.definition.storeSpecificId);
            if (p.definition.storeSpecificId.CompareTo(id) == 0)
            {
                Debug.Log("find it ,luanch !");
                controller.InitiatePurchase(p);
                // The flag and handler are set after InitiatePurchase returns; the outcome arrives
                // through ProcessPurchase or OnPurchaseFailed.
                isPurchaseInProgress = true;
                this.handler = handler;
                break;
            }
        }

        // The flag was false on entry, so it is still false here only when no product matched.
        if (!isPurchaseInProgress && handler != null)
        {
            handler(this, new IAPEventArgs(false, IAPEventArgs.IAPEventCode.IAP_FAILED,"can't find "+id+",please check id list"));
        }

    }
    /// <summary>
    /// Only logs the deferred product id; the pending purchase state is left unchanged.
    /// </summary>
    void OnDeferred (Product item)
    {
        Debug.Log ("Purchase deferred: " + item.definition.id);
    }
    void OnTransactionsRestored (bool success)
    {
        Debug.Log ("Transactions restored.");
    }

}
