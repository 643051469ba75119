/*
 * Sets up Unity IAP once from the default product catalog and keeps the store controller and
 * extensions in static fields, so later instances reuse them. A purchase starts from an index into
 * the controller's product list, and ProcessPurchase maps the bought product's index back to
 * PlayerPrefs flags. Restore is attempted only on iPhone and macOS players.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : MonoBehaviour, IStoreListener
{
    private static IStoreController controller;
    private static IExtensionProvider extension;

    private bool IsInitialized
    {
        // True only after OnInitialized has supplied both the controller and the extension
        // provider.
        get { return controller != null && extension != null; }
    }

    // Use this for initialization
    void Start()
    {
        if (controller == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized)
        {
            return;
        }
        // Each catalog product is registered with its ID and type; the result arrives
        // asynchronously in OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();

        foreach (var item in catalog.allProducts)
        {
            builder.AddProduct(item.id, item.type);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(int index)
    {
        if (IsInitialized)
        {
            // Indexes controller.products.all, the same array ProcessPurchase looks up, so button
            // indexes and the switch cases must follow one order.
            Product product = controller.products.all[index];

            if (product != null && product.availableToPurchase)
            {
                controller.InitiatePurchase(product);
            }
        }
        else
        {
        }
    }

    public void RestorePurchase()
    {
        if (IsInitialized)
        {
            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer ||
                UnityEngine.Application.platform == RuntimePlatform.OSXPlayer)
            {
                var apple = extension.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => { MiscManager.DebugLog("Restore purchase result: " + result, eLogType.TYPE_DEFAULT); });
            }
            else
            {
                return;
            }
        }
        else
        {

        }
    }

    public void OnInitialized(IStoreController c, IExtensionProvider e)
    {
        controller = c;
        extension = e;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Example: buying products.all[2] gives i = 2 and sets BUY_16MULTIPLIER to 1. Indexes 0
        // and 4 both record no-ads, and any other index grants nothing.
        int i = Array.IndexOf(controller.products.all, e.purchasedProduct);
        Debug.Log("Purchased : " + i);
        switch ( i ) {
            case 0://remove ads
                AdMobController.PurchasedNoAds();
                break;
            case 1:
                PlayerPrefs.SetInt("BUY_2MULTIPLIER", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("BUY_16MULTIPLIER", 1);
                break;
            case 3:
                PlayerPrefs.SetInt("BUY_10MULTIPLIER", 1);
                break;
            case 4:
                AdMobController.PurchasedNoAds();
                break;
        }

        // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public virtual void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {

    }
}
