// Stand-in for Unity IAP (UnityEngine.Purchasing, not the real package): the store answers unpaid, so every purchase fails.

using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Kind of a store product.
    /// </summary>
    public enum ProductType
    {
        Consumable, NonConsumable, Subscription
    }

    /// <summary>
    /// Why a purchase failed.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined,
        DuplicateTransaction, Unknown
    }

    /// <summary>
    /// Why the store could not start.
    /// </summary>
    public enum InitializationFailureReason
    {
        PurchasingUnavailable, NoProductsAvailable, AppNotKnown
    }

    /// <summary>
    /// The listener's answer to a paid purchase.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete, Pending
    }

    /// <summary>
    /// Receives the store's start and the outcome of each purchase.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>
    /// Starts purchases.
    /// </summary>
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    /// <summary>
    /// The store's platform extensions (none here).
    /// </summary>
    public interface IExtensionProvider
    {
    }

    /// <summary>
    /// The store module of the platform.
    /// </summary>
    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    /// <summary>
    /// A store product's id and kind.
    /// </summary>
    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    /// <summary>
    /// A product of the store.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition;
    }

    /// <summary>
    /// A paid purchase.
    /// </summary>
    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    /// <summary>
    /// The products the store is started with.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    /// <summary>
    /// Entry point of the store.
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[store] initialized");
            listener.OnInitialized(new StandInStoreController(listener, builder.m_Products), null);
        }
    }

    /// <summary>
    /// Test hook of the stand-in store: only a test's own call may make purchases succeed.
    /// </summary>
    public static class StandInStore
    {
        internal static bool s_Approved;

        /// <summary>
        /// From now on (for the rest of the process) every purchase is paid.
        /// </summary>
        public static void ApprovePurchases()
        {
            s_Approved = true;
        }
    }

    /// <summary>
    /// Declines every purchase unless a test approved purchases.
    /// </summary>
    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;
        private readonly List<Product> m_Products;

        public StandInStoreController(IStoreListener listener, List<Product> products)
        {
            m_Listener = listener;
            m_Products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = m_Products.Find(p => p.definition.id == productId);
            if (StandInStore.s_Approved)
            {
                Debug.Log("[store] purchase " + productId + " paid");
                m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                Debug.Log("[store] purchase " + productId + " declined");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
