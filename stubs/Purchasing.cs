// Stand-in for the in-app purchase service (UnityEngine.Purchasing), with only what gameIAPController
// calls. The store answers unpaid: every purchase fails, unless a test's own call sets
// UnityPurchasing.StandInAnswersPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();

        public static ConfigurationBuilder Instance() { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Unpaid unless a test sets it.</summary>
        public static bool StandInAnswersPaid;

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ConfigurationBuilder builder;

            public void InitiatePurchase(string productId)
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                bool paid = StandInAnswersPaid && builder.products.Contains(productId);
                Console.WriteLine("[store] purchase of " + productId + (paid ? ": paid" : ": declined"));
                // The listener is called back before InitiatePurchase returns, unlike Unity IAP,
                // which reports the result later.
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized is called at once, inside this call, and OnInitializeFailed never is;
            // in Unity IAP initialization completes later and may fail.
            listener.OnInitialized(new Store { listener = listener, builder = builder });
        }
    }
}
