/*
 * Wraps the iOS StoreKit payment manager singleton so the game can register a fixed set of product
 * ids, load the store, start purchases and react to the manager's static events. Init must run
 * before buyItem so that the ids are registered and the handlers subscribed, and a static flag
 * keeps later Init calls from adding ids or handlers twice. Purchased and restored transactions go
 * to the shop popup of the main scene. Failures, restore results, verification and store loading
 * are only reported by log or native popup.
 */
using UnityEngine;

public class iOSBilling
{
    /// <summary>
    /// Set once inside Init, just before LoadStore, and never reset, so every later Init call does
    /// nothing.
    /// </summary>
    private static bool IsInitialized = false;

    /// <summary>
    /// Each of these ids is added to the payment manager in Init, ahead of loading the store.
    /// </summary>
    public const string ITEM_STONE_1 = "item_stone_1";
    public const string ITEM_STONE_2 = "item_stone_2";
    public const string ITEM_STONE_3 = "item_stone_3";
    public const string ITEM_STONE_4 = "item_stone_4";
    public const string ITEM_STONE_MONTH = "item_stone_month";

    public const string ITEM_AWSTONE_MONTH = "item_awstone_month";
    public const string ITEM_AWSTONE_1 = "item_awstone_1";
    public const string ITEM_AWSTONE_2 = "item_awstone_2";
    public const string ITEM_AWSTONE_3 = "item_awstone_3";

    public static void Init()
    {
        if (IsInitialized == false)
        {
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_STONE_1);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_STONE_2);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_STONE_3);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_STONE_4);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_STONE_MONTH);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_AWSTONE_MONTH);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_AWSTONE_1);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_AWSTONE_2);
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(ITEM_AWSTONE_3);


            // The handlers are subscribed ahead of the LoadStore call, so they are in place for
            // whatever the load then raises.
            SA.IOSNative.StoreKit.PaymentManager.OnVerificationComplete += HandleOnVerificationComplete;
            SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete += OnStoreKitInitComplete;

            SA.IOSNative.StoreKit.PaymentManager.OnTransactionComplete += OnTransactionComplete;    //iAP Event-Fired for each transaction
            SA.IOSNative.StoreKit.PaymentManager.OnRestoreComplete += OnRestoreComplete;           //Fired only if restore operation complete

            // The flag is set before loading starts, so a repeated Init during loading still skips
            // the whole block.
            IsInitialized = true;

            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.LoadStore(false);
        }
    }

    public static void buyItem(string productId)
    {
        // The id is passed straight to the manager, and nothing is returned here; the outcome
        // arrives later through OnTransactionComplete.
        SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.BuyProduct(productId);
    }

    private static void UnlockProducts(string productIdentifier, string transactionIdentifier)
    {
        // This needs the main scene component and its shop popup to be reachable whenever a
        // transaction event fires, restores included.
        MainScene cMainScene = GameData.GetInstance().GetMainSceneComponent();
        cMainScene.cPopShop.CallbackSupply(productIdentifier, transactionIdentifier);
    }


    private static void OnTransactionComplete(SA.IOSNative.StoreKit.PurchaseResult result)
    {
        ISN_Logger.Log("OnTransactionComplete: " + result.ProductIdentifier);
        ISN_Logger.Log("OnTransactionComplete: state: " + result.State);

        // Purchased and Restored share the unlock path, so a restored transaction is handed to the
        // shop with its own transaction id just like a new one. Any state without a case here only
        // gets the two log lines above.
        switch (result.State)
        {
            case SA.IOSNative.StoreKit.PurchaseState.Purchased:
            case SA.IOSNative.StoreKit.PurchaseState.Restored:
                //We succeeded buying new non consumable product, or cunsumable product, or product was Restored.
                UnlockProducts(result.ProductIdentifier, result.TransactionIdentifier);
                break;
            case SA.IOSNative.StoreKit.PurchaseState.Deferred:
                //Transaction is deleayed to later date, so we have no idea about the result. Give user an information about it
                // At this point user have to wait until the transaction become confirmed or failed
                break;
            case SA.IOSNative.StoreKit.PurchaseState.Failed:
                //Transaction failed.
                ISN_Logger.Log("Transaction failed with error, code: " + result.Error.Code);
                ISN_Logger.Log("Transaction failed with error, description: " + result.Error.Message);
                break;
        }
    }

    private static void OnRestoreComplete(SA.IOSNative.StoreKit.RestoreResult res)
    {
        // Either outcome is shown to the user, and on failure the error code goes into the popup
        // title.
        if (res.IsSucceeded)
        {
            IOSNativePopUpManager.showMessage("Success", "Restore Compleated");
        }
        else
        {
            IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Message);
        }
    }

    private static void HandleOnVerificationComplete(SA.IOSNative.StoreKit.VerificationResponse response)
    {
        // The status is shown in a popup while the raw JSON goes only to the log.
        IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.Status.ToString());
        ISN_Logger.Log("ORIGINAL JSON: " + response.OriginalJSON);
    }

    private static void OnStoreKitInitComplete(SA.Common.Models.Result result)
    {
        if (result.IsSucceeded)
        {
            int avaliableProductsCount = 0;
            // This counts the loaded products whose IsAvailable is true. For example, if 9 ids are
            // loaded and 2 are unavailable, the log shows 7.
            foreach (SA.IOSNative.StoreKit.Product tpl in SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.Products)
            {
                if (tpl.IsAvailable)
                {
                    avaliableProductsCount++;
                }
            }
            ISN_Logger.Log("StoreKit Init Succeeded Available products count: " + avaliableProductsCount);
        }
        else
        {
            // On a failed load nothing is retried here; the error code and message are only shown
            // to the user.
            IOSNativePopUpManager.showMessage("StoreKit Init Failed", "Error code: " + result.Error.Code + "\nError description:" + result.Error.Message);
        }
    }
}
