/*
 * Shows one named series of collect cards as a list. AddItem clones the template CollectCardItem
 * under m_Content, ClearItems removes every child, and Refresh makes each child reload its icon
 * after ownership changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class CardSeriesItem : MonoBehaviour
    {
        [SerializeField] Text m_SeriesName;
        [SerializeField] Transform m_Content;
        [SerializeField] CollectCardItem m_CardItemTmp;

        public void ClearItems()
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // during this loop and every child is visited. Items added in the same frame sit next
            // to the old ones until then.
            for (int i = 0; i < m_Content.childCount; i++)
            {
                Destroy(m_Content.GetChild(i).gameObject);
            }
        }

        public void SetSeriesName(string name)
        {
            m_SeriesName.text = name;
        }

        public void AddItem(CollectCardData cardData)
        {
            var cardItem = Instantiate<CollectCardItem>(m_CardItemTmp);
            cardItem.transform.SetParent(m_Content);
            // The scale is reset after SetParent because reparenting keeps the world transform,
            // which can leave a scale other than one under the content.
            cardItem.transform.localScale = Vector3.one;
            cardItem.SetCardData(cardData);
        }

        public void Refresh()
        {
            for (int i = 0; i < m_Content.childCount; i++)
            {
                var cardItem = m_Content.GetChild(i).GetComponent<CollectCardItem>();
                // Children without a CollectCardItem are skipped.
                if (cardItem != null)
                {
                    cardItem.Refresh();
                }
            }
        }
    }
}
