/*
 * Shows per-subject correct-answer rates for the player and the opponent from the RoomData passed
 * to OnOpen, one StatisticsItem row per subject index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class StatisticsForm : UGuiForm
    {
        [SerializeField]
        private GameObject m_CloseBtn;

        private RoomData m_RoomData;

        [SerializeField]
        private StatisticsItem[] m_Items = new StatisticsItem[6];

        [SerializeField]
        private Sprite[] m_SubjectCharactors = new Sprite[6];

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // The close button is wired once in OnInit rather than on every open.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_CloseBtn), (GameObject go) => { Close(); });
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            m_RoomData = (RoomData)userData;
            ShowStatisticsData(m_RoomData);
        }

        /// <summary>
        /// 展示数据
        /// </summary>
        public void ShowStatisticsData(RoomData roomData)
        {
            if (roomData == null) return;
            for (int i = 0; i < m_Items.Length; i++)
            {
                // Item i shows SubjectType i, so m_Items and m_SubjectCharactors must follow the
                // enum's order.
                SubjectType sType = (SubjectType)i;

                int userRight = m_RoomData.GetSubjectAnswerSuccess(sType);
                int userWrong = m_RoomData.GetSubjectAnswerFail(sType);
                string userResult = "-";
                // With no answers the rate stays "-" and the division is skipped. Otherwise the
                // float cast keeps the fraction: 3 right and 1 wrong gives 0.75, which P0 formats
                // as 75% in a culture such as en-US.
                if (userRight + userWrong > 0) userResult = ((float)userRight / (userRight + userWrong)).ToString("P0");

                int oRight = roomData.OpponentPlayer.GetSubjectAnswerSuccess(sType);
                int oWrong = roomData.OpponentPlayer.GetSubjectAnswerFail(sType);
                string oppResult = "-";
                if (oRight + oWrong > 0) oppResult = ((float)oRight / (oRight + oWrong)).ToString("P0");

                m_Items[i].SetData(GameEntry.GM.SubjectName(sType), m_SubjectCharactors[i], userResult, oppResult);
            }
        }
    }
}
