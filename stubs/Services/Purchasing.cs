// Stand-in for Unity IAP (UnityEngine.Purchasing, not the real package): the store answers unpaid, so every purchase fails.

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
    /// The listener's answer to a paid purchase.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete, Pending
    }

    /// <summary>
    /// Receives the outcome of each purchase.
    /// </summary>
    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(string productId);

        void OnPurchaseFailed(string productId, PurchaseFailureReason reason);
    }

    /// <summary>
    /// Starts purchases.
    /// </summary>
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    /// <summary>
    /// Entry point of the store.
    /// </summary>
    public static class UnityPurchasing
    {
        public static IStoreController Initialize(IStoreListener listener)
        {
            Debug.Log("[store] initialized");
            return new StandInStoreController(listener);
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

        public StandInStoreController(IStoreListener listener)
        {
            m_Listener = listener;
        }

        public void InitiatePurchase(string productId)
        {
            if (StandInStore.s_Approved)
            {
                Debug.Log("[store] purchase " + productId + " paid");
                m_Listener.ProcessPurchase(productId);
            }
            else
            {
                Debug.Log("[store] purchase " + productId + " declined");
                m_Listener.OnPurchaseFailed(productId, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
