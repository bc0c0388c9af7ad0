// Stand-in for Unity IAP's UnityEngine.Purchasing (the store cannot be had here): a billing stand-in that answers
// unpaid. Every answer (initialisation, purchase, restore) arrives a second later (unscaled time), never inside the call.
// Initialisation lists the builder's products; every purchase fails with PaymentDeclined; restore finds nothing
// (callback false). Only a test's own StandInStore.PayNextPurchase call makes the next purchase pay.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable = 1 }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { UserCancelled = 4, PaymentDeclined = 5 }

    // The stand-in store never fails to initialise.
    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    /// <summary>Every stand-in product is offered at 0.99 USD.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get { return "$0.99"; } }
        public string localizedTitle { get; }
        public string isoCurrencyCode { get { return "USD"; } }
        public decimal localizedPrice { get { return 0.99m; } }

        internal ProductMetadata(string title)
        {
            localizedTitle = title;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
    }

    public class ProductCollection
    {
        readonly List<Product> mProducts;

        internal ProductCollection(List<Product> products)
        {
            mProducts = products;
        }

        public Product WithID(string id)
        {
            return mProducts.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products.ConvertAll(d => new Product(d)));
            StandInStore.Answer(() =>
            {
                Console.WriteLine("[Purchasing] initialized, " + builder.products.Count + " products");
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>
    /// The store behind UnityPurchasing: controller, extension provider and Apple extensions at once.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static string sNextReceipt;
        static int sTransactionCount;

        readonly IStoreListener mListener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, List<Product> products)
        {
            mListener = listener;
            this.products = new ProductCollection(products);
        }

        /// <summary>
        /// TEST-ONLY (stand-in hook, no such call in Unity IAP): the next InitiatePurchase pays, handing the
        /// listener's ProcessPurchase the product carrying this receipt. Used once, then purchases fail again.
        /// </summary>
        public static void PayNextPurchase(string receipt)
        {
            sNextReceipt = receipt;
        }

        public void InitiatePurchase(Product product)
        {
            string receipt = sNextReceipt;
            sNextReceipt = null;
            Answer(() =>
            {
                if (receipt == null)
                {
                    Console.WriteLine("[Purchasing] purchase " + product.definition.id + " failed: PaymentDeclined");
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = receipt;
                product.transactionID = "stand-in-transaction-" + (++sTransactionCount);
                Console.WriteLine("[Purchasing] purchase " + product.definition.id + " paid, receipt " + receipt);
                mListener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Answer(() =>
            {
                Console.WriteLine("[Purchasing] restore found nothing");
                callback(false);
            });
        }

        /// <summary>Runs the answer a second later, on an object of its own.</summary>
        internal static void Answer(Action answer)
        {
            var holder = new GameObject("StandInStoreAnswer");
            Object.DontDestroyOnLoad(holder);
            holder.AddComponent<StandInStoreAnswer>().answer = answer;
        }
    }

    internal class StandInStoreAnswer : MonoBehaviour
    {
        internal Action answer;

        // A store answers after a while (its payment sheet, the network), not within the frame.
        float mAnswerTime = Time.unscaledTime + 1f;

        void Update()
        {
            if (Time.unscaledTime < mAnswerTime)
                return;
            Destroy(gameObject);
            answer();
        }
    }
}
