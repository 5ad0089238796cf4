using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Shop tab. It is opened with a boxed int page (0 featured, 1 lives, 2 diamonds, 3 coins),
    /// shows that page's title and goods panel (AdvertiseShop), which buys through Purchaser and
    /// credits what the store reports as bought.
    /// </summary>
    public class ShopForm : UGuiForm
    {
        [SerializeField]
        private Text m_PageTitle;

        /// <summary>
        /// One goods panel per page; only the open page's is shown, so only it credits purchases.
        /// </summary>
        [SerializeField]
        private AdvertiseShop[] m_AdvertiseShops = new AdvertiseShop[4];

        private string m_PageName;

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            int page = userData is int ? (int)userData : 0;
            m_PageName = GameEntry.Localization.GetString("ShopForm.Page" + page);
            m_PageTitle.text = m_PageName;
            for (int i = 0; i < m_AdvertiseShops.Length; i++)
            {
                m_AdvertiseShops[i].gameObject.SetActive(i == page);
            }
            GameEntry.Reporter.ShopShow(m_PageName);

            // Removed again in OnClose, so a closed shop reports nothing.
            Purchaser.instance.onItemPurchased += OnItemPurchased;
        }

        protected override void OnClose(object userData)
        {
            Purchaser.instance.onItemPurchased -= OnItemPurchased;
            base.OnClose(userData);
        }

        private void OnItemPurchased(IAPItem item, int index)
        {
            GameEntry.Reporter.ShopBuyClick(m_PageName, item.value);
        }
    }
}
