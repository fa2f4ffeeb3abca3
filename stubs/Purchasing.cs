// Stand-in for Unity IAP (UnityEngine.Purchasing), the app stores' billing service: it knows the products
// the game configures, each with a price, and answers every purchase unpaid (the purchase fails) unless the
// test's own call has the store pay (Store.Pay): then it hands the purchase over with an order id and a
// receipt. Not Unity's code; written from the game's store wrapper (Utils.IAP).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
    }

    public class Product
    {
        public string id { get; internal set; }
        public string localizedPriceString { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        Product GetProduct(string id);
        void InitiatePurchase(string id);
        void ConfirmPendingPurchase(Product product);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> m_products = new List<string>();

        public static ConfigurationBuilder Instance()
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers at once: initialised with the products configured
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (string id in builder.m_products)
                store.m_products[id] = new Product { id = id, localizedPriceString = "$0.99" };
            listener.OnInitialized(store);
        }
    }

    public class Store : IStoreController
    {
        // Host API (not Unity's): purchases the store will pay, and purchases confirmed
        public static int Pay;
        public static readonly List<string> Confirmed = new List<string>();

        private static int s_order;

        private readonly IStoreListener m_listener;
        internal readonly Dictionary<string, Product> m_products = new Dictionary<string, Product>();

        internal Store(IStoreListener listener)
        {
            m_listener = listener;
        }

        public Product GetProduct(string id)
        {
            Product product;
            return m_products.TryGetValue(id, out product) ? product : null;
        }

        public void InitiatePurchase(string id)
        {
            Product product = GetProduct(id);
            if (product == null)
            {
                m_listener.OnPurchaseFailed(new Product { id = id }, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (Pay <= 0)
            {
                Debug.Log("[Store] " + id + " not paid");
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            Pay--;
            s_order++;
            product.transactionID = "GPA.0000-" + s_order;
            product.receipt = "receipt-" + s_order;
            Debug.Log("[Store] " + id + " paid, order " + product.transactionID);
            m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            Confirmed.Add(product.transactionID);
        }
    }
}
