/*
 * Creates itself on the first read of instance, builds one consumable product per goods row and
 * starts Unity IAP with that catalogue. The store answers asynchronously: OnInitialized stores the
 * controller that BuyProduct uses. Each completed purchase comes back through ProcessPurchase,
 * which maps the product id to its IAPItem and raises onItemPurchased. The first read of instance
 * needs the goods table already loaded.
 */
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using UnityEngine.Purchasing;

namespace MyGame
{
    /// <summary>
    /// The game's side of Unity IAP. Created on first use, it starts the store and lists one
    /// consumable IAPItem per goods row. Only a purchase that the store reports as made raises
    /// onItemPurchased; a failed one credits nothing.
    /// </summary>
    public class Purchaser : IStoreListener
    {
        private static Purchaser s_Instance = null;

        /// <summary>
        /// Stays null until the store calls OnInitialized; a failed initialization leaves it null.
        /// </summary>
        private IStoreController m_StoreController = null;
        /// <summary>
        /// Filled in goods-table order, so an item's index here is the index passed to
        /// onItemPurchased.
        /// </summary>
        private List<IAPItem> m_Items = new List<IAPItem>();

        /// <summary>
        /// Raised with the bought item and its index in the item list.
        /// </summary>
        public event GameFrameworkAction<IAPItem, int> onItemPurchased;

        public static Purchaser instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new Purchaser();
                }
                return s_Instance;
            }
        }

        private Purchaser()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            IDataTable<DRGoods> dtGoods = GameEntry.DataTable.GetDataTable<DRGoods>();
            foreach (DRGoods goods in dtGoods)
            {
                IAPItem item = new IAPItem();
                item.productID = goods.PayCode;
                item.productType = ProductType.Consumable;
                item.value = goods.Num;
                item.price = goods.PayNum;
                m_Items.Add(item);
                builder.AddProduct(item.productID, item.productType);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyProduct(string productId)
        {
            Log.Info("Purchaser buy " + productId);
            m_StoreController.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Log.Warning("Purchaser initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string productId = args.purchasedProduct.definition.id;
            // FindIndex gives the first item with that id, or -1 when none matches; a product
            // matching the third goods row yields index 2.
            int index = m_Items.FindIndex(item => item.productID.Equals(productId));
            if (index < 0)
            {
                Log.Warning("Purchaser unknown product " + productId);
                // Complete still finishes the store's transaction, so an unknown product is not
                // delivered again.
                return PurchaseProcessingResult.Complete;
            }

            // With no subscriber the purchase is still completed and nothing is credited.
            if (onItemPurchased != null)
            {
                onItemPurchased(m_Items[index], index);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Log.Warning("Purchaser purchase of " + product.definition.id + " failed: " + reason);
        }
    }
}
