using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class StoreManager : Singleton<StoreManager>, IStoreListener
{
    public bool Initialized
    {
        get { return mInitialized; }
    }

    public delegate void NoArgEvent();
    public delegate void PurchaseFailureEvent(Product product, PurchaseFailureReason reason);
    public delegate void PurchaseSuccessEvent(Product product, bool restored);
    public delegate void InitializationFailureEvent(InitializationFailureReason reason);

    public static event NoArgEvent OnInitializationSucceed;
    public static event InitializationFailureEvent OnInitializationFailed;
    public static event PurchaseSuccessEvent OnProductPurchaseSucceed;
    public static event PurchaseFailureEvent OnProductPurchaseFailed;

    bool mInitialized;

    IStoreController mController;
    IExtensionProvider mExtensions;

    bool mRestoringPurchases;

    ProductCatalog mCatalog = new ProductCatalog();

    // Initialization.

    private void Awake()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int icat = 0; icat < mCatalog.references.Length; icat++)
        {
            var productRef = mCatalog.references[icat];
            builder.AddProduct(productRef.identifier, productRef.type);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void Warmup()
    {
        // Just a fake call to warmup the singleton...
    }

    // Functionality.

    public bool Purchase(string productId)
    {
        if (!mInitialized)
        {
            return false;
        }

        var product = mController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            mController.InitiatePurchase(product);
            return true;
        }

        return false;
    }

    public void RestoreTransactions(Action<bool> callback)
    {
        if (!mInitialized)
        {
            callback(false);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {
            var apple = mExtensions.GetExtension<IAppleExtensions>();
            if (apple != null)
            {
                mRestoringPurchases = true;
                apple.RestoreTransactions((succeeded) =>
                {
                    mRestoringPurchases = false;
                    if (callback != null)
                    {
                        callback(succeeded);
                    }
                });
            }
        }
        else
        {
            callback(false);
        }
    }

    public string GetLocalizedPrice(string productId)
    {
        if (!mInitialized)
        {
            return null;
        }

        var product = mController.products.WithID(productId);

        if (product != null && product.availableToPurchase && 
            product.metadata != null && product.metadata.localizedPrice != 0)
        {
            return product.metadata.localizedPriceString;
        }

        return null;
    }

    // IStoreListener.

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mController = controller;
        mExtensions = extensions;
        mInitialized = true;

        if (OnInitializationSucceed != null)
        {
            OnInitializationSucceed();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (OnInitializationFailed != null)
        {
            OnInitializationFailed(error);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool complete = true;

#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX || UNITY_TVOS
        // Prepare the validator with the obfuscated store secrets.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            bool valid = false;
            var result = validator.Validate(args.purchasedProduct.receipt);

            foreach (var r in result)
            {
                if (r.productID == args.purchasedProduct.definition.id)
                {
                    valid = true;
                    break;
                }
            }

            complete = valid;
        }
        catch (IAPSecurityException)
        {
            // Failed validation.
            complete = false;
        }
#endif

        if (complete)
        {
            mCatalog.ActivateProduct(args.purchasedProduct);

            if (OnProductPurchaseSucceed != null)
            {
                OnProductPurchaseSucceed(args.purchasedProduct, mRestoringPurchases);
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (OnProductPurchaseFailed != null)
        {
            OnProductPurchaseFailed(product, reason);
        }
    }
}
