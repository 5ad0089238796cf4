/*
 * A clickable card tile that shows a collect card's light icon, output currency icon, output
 * amount and output interval. A click passes the card last given to SetCard to m_OnClickEvent, so
 * a click before any SetCard passes null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class CardButton : MonoBehaviour
    {
        [SerializeField] Image m_Icon;
        [SerializeField] Image m_Currency;
        [SerializeField] Text m_Num;
        [SerializeField] Text m_Time;

        public GameFramework.GameFrameworkAction<CollectCardData> m_OnClickEvent;
        private CollectCardData m_CollectCardData;

        private void Awake()
        {
            // The click handler is registered once, and it reads m_CollectCardData when the click
            // happens, so it always reports the card from the latest SetCard.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(gameObject)
                , go => { m_OnClickEvent?.Invoke(m_CollectCardData); });
        }

        public void SetCard(CollectCardData data)
        {
            m_CollectCardData = data;
            ResourceUtility.LoadUISprite(data.DRCollectCard.LightIconPath, m_Icon, true);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetCurrencyPath(data.DRCollectCard.OutputType), m_Currency, true);
            m_Num.text = data.DRCollectCard.OutputNum.ToString();
            m_Time.text = string.Format("x {0}", GetTime(data.DRCollectCard.OutputTime));
        }

        /// <summary>
        /// Returns only the largest nonzero unit, formatted by its localization key. For example,
        /// 90000 seconds is 1 day and 1 hour, so only the day string is built, with 1. Zero seconds
        /// returns an empty string. A negative input gives negative components, none of which is
        /// above zero, so it also returns an empty string.
        /// </summary>
        public string GetTime(int totalSeconds)
        {
            var timeSpan = new System.TimeSpan(0, 0, totalSeconds);
            var days = timeSpan.Days;
            if (days > 0)
            {
                return GameEntry.Localization.GetString("CardButton.xDay", days);
            }
            var hours = timeSpan.Hours;
            if (hours > 0)
            {
                return GameEntry.Localization.GetString("CardButton.xHour", hours);
            }
            var minutes = timeSpan.Minutes;
            if (minutes > 0)
            {
                return GameEntry.Localization.GetString("CardButton.xMinute", minutes);
            }
            var seconds = timeSpan.Seconds;
            if (seconds > 0)
            {
                return GameEntry.Localization.GetString("CardButton.xSecond", seconds);
            }
            return string.Empty;
        }
    }
}
