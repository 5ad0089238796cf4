/*
 * Shows every card in GameEntry.GM.GameAllCardsList, grouped into series sections under
 * m_CardSeriesContent, each section a copy of the CardSeriesItem template. OnOpen takes the
 * MainMenuCards slot that opened the form, clears earlier rows and rebuilds the groups. The slot
 * itself is only passed on to the card shop. RefreshItems lets other code update the existing rows
 * in place without rebuilding them.
 */
using System.Collections.Generic;
using GameFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class PreviewHaveCardForm : UGuiForm
    {
        public GameObject m_BackBtn = null;
        public GameObject m_MoreCardBtn = null;
        /// <summary>
        /// Replaced from user data on every open.
        /// </summary>
        private MainMenuCards m_MainMenuCards = null;
        
        [SerializeField]
        private GameObject m_CollectCardsContent = null;

        [SerializeField]
        private CollectCardItem m_CollectCardItemTmp;
        
        [SerializeField]
        private Transform m_CardSeriesContent = null;

        [SerializeField]
        private CardSeriesItem m_CardSeriesItemTmp;

        private List<CollectCardItem> m_collectCardItems = new List<CollectCardItem>();
        

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_BackBtn), OnClickBack);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_MoreCardBtn), ClickMoreCard);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The cast requires the opener to pass a MainMenuCards or null as user data; any other
            // type throws InvalidCastException.
            m_MainMenuCards = (MainMenuCards)userData;
            ShowItems();
        }

        private void ShowItems()
        {
            // Clearing first keeps repeated opens from stacking a second set of series rows on top
            // of the old ones.
            ClearItems();
            CreateSeriesItemList();
        }

        private void CreateSeriesItemList()
        {
            // 计算数组
            var cardsBySeries = new Dictionary<int, List<CollectCardData>>();
            // seriesList keeps the order in which each series first appears in GameAllCardsList,
            // an order a Dictionary does not promise, so sections follow it. For example, cards
            // with series 2, 1, 2 give section 2 with two cards, then section 1 with one.
            var seriesList = new List<int>();
            foreach (var item in GameEntry.GM.GameAllCardsList)
            {
                if (!seriesList.Contains(item.DRCollectCard.Series))
                {
                    seriesList.Add(item.DRCollectCard.Series);
                }
                
                if (cardsBySeries.ContainsKey(item.DRCollectCard.Series))
                {
                    cardsBySeries[item.DRCollectCard.Series].Add(item);
                }
                else
                {
                    cardsBySeries[item.DRCollectCard.Series] = new List<CollectCardData>{item};
                }
            }

            // 生成item，根据item生成item
            foreach (var seriesId in seriesList)
            {
                var seriesItem = Instantiate(m_CardSeriesItemTmp);
                // The copy is parented under the series content and then its scale is reset to
                // one, so it fits the layout whatever the template's transform was.
                seriesItem.transform.SetParent(m_CardSeriesContent);
                seriesItem.transform.localScale = Vector3.one;
                seriesItem.SetSeriesName(GetSeriesName(seriesId));
                // The key always exists, because every id in seriesList was added to the
                // cardsBySeries in the same pass.
                foreach (var card in cardsBySeries[seriesId])
                {
                    // The key always exists here, since every id in seriesList was added to
                    // cardsBySeries in the same pass.
                    seriesItem.AddItem(card);
                }
            }
        }

        private string GetSeriesName(int seriesId)
        {
            // The localization key is the prefix plus the numeric id; for example, series 3 reads
            // PreviewHaveCardForm.CardSeries3.
            var referenceKey = "PreviewHaveCardForm.CardSeries" + seriesId;
            return GameEntry.Localization.GetString(referenceKey);
        }
        
        /// <summary>
        /// Builds one CollectCardItem per card under m_CollectCardsContent and tracks each in
        /// m_collectCardItems, which ClearItems and RefreshItems walk.
        /// </summary>
        private void CreateCardItemList()
        {
            foreach (var item in GameEntry.GM.GameAllCardsList)
            {
                var collectCardItem = Instantiate(m_CollectCardItemTmp);
                m_collectCardItems.Add(collectCardItem);
                collectCardItem.SetCardData(item);
                collectCardItem.gameObject.transform.SetParent(m_CollectCardsContent.gameObject.transform);
                collectCardItem.transform.localScale = Vector3.one;
            }
        }

        private void ClearItems()
        {
            foreach (var item in m_collectCardItems)
            {
                Destroy(item.gameObject);
            }

            // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
            // stable while this loop visits every child.
            for (int i = 0; i < m_CardSeriesContent.childCount; i++)
            {
                Destroy(m_CardSeriesContent.GetChild(i).gameObject);
            }
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        public void OnClickBack(GameObject go)
        {
            Close();
        }

        public void ClickMoreCard(GameObject go)
        {
            // Forwards the slot received in OnOpen to the card shop form as its user data.
            GameEntry.UI.OpenUIForm(UIFormId.CardShopForm, m_MainMenuCards);
        }

        /// <summary>
        /// Updates the existing rows in place: each tracked CollectCardItem, and each child of
        /// m_CardSeriesContent that carries a CardSeriesItem component. Children without that
        /// component are skipped.
        /// </summary>
        public void RefreshItems()
        {
            foreach (var item in m_collectCardItems)
            {
                item.Refresh();
            }
            for (int i = 0; i < m_CardSeriesContent.childCount; i++)
            {
                var seriesItem = m_CardSeriesContent.GetChild(i).GetComponent<CardSeriesItem>();
                if(seriesItem != null)
                {
                    seriesItem.Refresh();
                }
            }
        }
    }
}
