/*
 * Shows a pre-challenge screen that pairs the local player with the opponent from the RoomData
 * given to OnOpen, together with the challenge reward coins. Clicking the new-game button starts a
 * question round. OnInit wires the button; each OnOpen refills the texts and sprites and reports
 * the view. The click handler draws a question, closes this form and opens AnswerForm with that
 * question.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class ChallengeModeForm : UGuiForm
    {
        [SerializeField]
        private GameObject m_NewGameBtn;

        [SerializeField]
        private Text m_CoinText;

        [SerializeField]
        private Image m_PlayerIcon;
        [SerializeField]
        private Image m_PlayerHeadwear;

        [SerializeField]
        private Text m_PlayerLevelText;

        [SerializeField]
        private Text m_PlayerNameText;

        [SerializeField]
        private Image m_OpponentIcon;
        [SerializeField]
        private Image m_OpponentHeadwear;

        [SerializeField]
        private Text m_OpponentLevelText;

        [SerializeField]
        private Text m_OpponentNameText;

        /// <summary>
        /// OnOpen的传值
        /// </summary>
        private RoomData m_RoomData;


        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Registered in OnInit rather than OnOpen, so the handler is added once for the form's
            // lifetime instead of on every reopen.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_NewGameBtn), OnEnterGame);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // userData has to be the RoomData from whoever opens this form, because the opponent
            // shown below is read from it.
            m_RoomData = (RoomData)userData;
            if (m_RoomData == null)
            {
                Log.Warning("RoomData is invalid when open ChallengeModeForm.");
            }

            //金币界面
            m_CoinText.text = GlobalData.ChallengeRewardCoin.ToString();

            InitPlayer(GameEntry.GM.PlayerInfo);
            InitOpponent(m_RoomData.OpponentPlayer);

            GameEntry.Reporter.ChallengeShow();
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        private void InitPlayer(PlayerInfo info)
        {
            // The sprites use the head and headwear ids on GameEntry.GM.PlayerInfo, while level
            // and name come from info. OnOpen passes that same PlayerInfo, so both parts agree.
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_PlayerIcon);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_PlayerHeadwear);
            m_PlayerLevelText.text = info.Level.ToString();
            m_PlayerNameText.text = info.PlayerName;
        }

        private void InitOpponent(PlayerInfo info)
        {
            // As in InitPlayer, the sprites read m_RoomData.OpponentPlayer and the texts read
            // info, which OnOpen sets to that same opponent.
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_OpponentIcon);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_OpponentHeadwear);
            m_OpponentLevelText.text = info.Level.ToString();
            m_OpponentNameText.text = info.PlayerName;
        }

        private void OnEnterGame(GameObject go)
        {
            // The question is drawn before Close so it is ready when AnswerForm opens. Unlike
            // ClassicModeForm, no subject is passed.
            DRQuestionQueue question = GameEntry.GM.Question();

            Close();
            GameEntry.UI.OpenUIForm(UIFormId.AnswerForm, new AnswerData(question, false));
            GameEntry.Reporter.ChallengeStartClick();
        }
    }
}
