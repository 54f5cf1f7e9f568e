/*
 * Starts store initialization once on wake, registering the one consumable product, and keeps the
 * controller the store hands back to OnInitialized. buyIAP does nothing until that controller
 * exists. A purchase request parks the caller's callback in callBackBought, and ProcessPurchase,
 * which the store calls, runs it only when the product ID matches.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the second-chance product from the store. The callback runs only when the store reports the
/// product as bought; a failed or declined purchase drops it.
/// </summary>
public class gameIAPController : genericSingletonClass<gameIAPController>, IStoreListener
{
    const string secondChanceProductID = "second_chance";

    IStoreController storeController;
    Action callBackBought;

    override protected void afterAwake()
    {
        if (storeController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance();
            builder.AddProduct(secondChanceProductID, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void buyIAP(Action callback)
    {
        if (storeController == null)
        {
            Debug.Log("store not initialized");
            return;
        }
        // Stored before InitiatePurchase so that the answer finds it even if the store replies
        // within that call.
        callBackBought = callback;
        storeController.InitiatePurchase(secondChanceProductID);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("store init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == secondChanceProductID && callBackBought != null)
        {
            callBackBought();
        }
        // Complete tells the store the consumable has been delivered, so the same purchase is not
        // handed back again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("purchase failed: " + product.definition.id + " " + reason);
    }
}
