/*
 * Shows one collect card's image and its optional name, using the light icon for owned cards and
 * the gray icon otherwise. SetCardData keeps the data so Refresh can reapply the icon after
 * ownership changes. Refresh does nothing until SetCardData has been called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class CollectCardItem : MonoBehaviour
    {
        [SerializeField] Image m_CardImage;
        [SerializeField] Text m_CardName;

        private CollectCardData m_cardData;

        public void SetCardData(CollectCardData cardData)
        {
            string path = cardData.IsHave ? cardData.DRCollectCard.LightIconPath : cardData.DRCollectCard.GrayIconPath;
            ResourceUtility.LoadUISprite(path, m_CardImage, true);
            // The name label is optional, so templates without one still work.
            if (m_CardName != null)
            {
                m_CardName.text = cardData.DRCollectCard.Name;
            }
            m_cardData = cardData;
        }

        public CollectCardData CardData
        {
            get { return m_cardData; }
        }

        public void Refresh()
        {
            if (m_cardData != null)
            {
                string path = m_cardData.IsHave ? m_cardData.DRCollectCard.LightIconPath : m_cardData.DRCollectCard.GrayIconPath;
                ResourceUtility.LoadUISprite(path, m_CardImage, true);
            }
        }
    }
}
