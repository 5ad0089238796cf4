using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// A collectable card: an entry of the card list (Id, owned or not) or a home-screen slot.
    /// A slot with a card runs an output timer of the card's OutputTime seconds; once it runs out
    /// the output can be collected. Id -1 is an empty slot, whose timer counts as finished.
    /// Saved as JSON {"Id", "IsHave", "RemainTime"} (RemainTime in whole seconds, 0 when the
    /// timer is finished or not running).
    /// </summary>
    public class CollectCardData
    {
        private int m_Id;
        private bool m_IsHave;
        private DRCollectCard m_DRCollectCard;
        private TimerUtility m_Timer;
        private bool m_IsTimerFinish;

        public CollectCardData()
        {
            SetCard(-1, false);
        }

        public int Id
        {
            get
            {
                return m_Id;
            }
        }

        public bool IsHave
        {
            get
            {
                return m_IsHave;
            }
        }

        /// <summary>
        /// The card's table row; null for an empty slot.
        /// </summary>
        public DRCollectCard DRCollectCard
        {
            get
            {
                return m_DRCollectCard;
            }
        }

        /// <summary>
        /// The output countdown; never null.
        /// </summary>
        public TimerUtility Timer
        {
            get
            {
                return m_Timer;
            }
        }

        public bool IsTimerFinish
        {
            get
            {
                return m_IsTimerFinish;
            }
        }

        /// <summary>
        /// Part of the output time already elapsed, 0..1; 1 once the timer is finished.
        /// </summary>
        public float Progress
        {
            get
            {
                if (m_IsTimerFinish || m_DRCollectCard == null || m_DRCollectCard.OutputTime <= 0)
                {
                    return 1f;
                }

                return Mathf.Clamp01(1f - (float)m_Timer.GetCurTime() / m_DRCollectCard.OutputTime);
            }
        }

        /// <summary>
        /// Puts an owned card here. Its timer is stopped until SelectCard.
        /// </summary>
        public void Init(int id)
        {
            Init(id, true);
        }

        public void Init(int id, bool isHave)
        {
            SetCard(id, isHave);
        }

        /// <summary>
        /// Starts the output timer over from the card's full OutputTime.
        /// </summary>
        public void SelectCard()
        {
            if (m_DRCollectCard == null)
            {
                return;
            }

            StartTimer(m_DRCollectCard.OutputTime);
        }

        /// <summary>
        /// Advances the output timer by this frame's time.
        /// </summary>
        public void UpdateCard()
        {
            m_Timer.Update(Time.deltaTime);
        }

        public string ToJson()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                { "Id", m_Id },
                { "IsHave", m_IsHave },
                { "RemainTime", m_IsTimerFinish ? 0 : m_Timer.GetCurTime() }
            };
            return MiniJson.Serialize(dict);
        }

        /// <summary>
        /// Restores Id and IsHave, and with restoreTimer the output timer with its remaining time
        /// (0 left: finished, ready to collect). An empty string gives an empty slot.
        /// </summary>
        public void FromDict(string json, bool restoreTimer)
        {
            if (string.IsNullOrEmpty(json))
            {
                SetCard(-1, false);
                return;
            }

            Dictionary<string, object> dict = (Dictionary<string, object>)MiniJson.Deserialize(json);
            SetCard(Convert.ToInt32(dict["Id"]), Convert.ToBoolean(dict["IsHave"]));

            if (restoreTimer && m_DRCollectCard != null)
            {
                StartTimer(Convert.ToSingle(dict["RemainTime"]));
            }
        }

        private void SetCard(int id, bool isHave)
        {
            m_Id = id;
            m_IsHave = isHave;
            m_DRCollectCard = id >= 0 ? GameEntry.DataTable.GetDataTable<DRCollectCard>().GetDataRow(id) : null;
            m_Timer = new TimerUtility(0f, false);
            m_IsTimerFinish = true;
        }

        private void StartTimer(float remainTime)
        {
            m_Timer = new TimerUtility(m_DRCollectCard.OutputTime, false);
            m_Timer.tick = () =>
            {
                m_IsTimerFinish = true;
            };
            m_Timer.SetCurTime(remainTime);
            m_IsTimerFinish = remainTime <= 0f;
            if (!m_IsTimerFinish)
            {
                m_Timer.Start();
            }
        }
    }
}
