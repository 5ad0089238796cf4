/*
 * Shows the end-of-game result for a room, with one panel for a finished classic game, one for a
 * finished challenge game and one for a challenge still waiting on the opponent. OnOpen takes a
 * SettlementParams, keeps its RoomData and four button callbacks, and calls Refresh, which picks a
 * panel from the room's GameMode and CurRoomState. Each panel method turns its own root on and the
 * others off, then fills names, levels, head and headwear sprites and counts from PlayerInfo and
 * the room. Buttons close the form, then test the matching callback; OnClose clears the params and
 * callbacks and hides all three roots.
 */
using GameFramework;
using GameFramework.Localization;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SettlementForm : UGuiForm
    {
        /// <summary>
        /// Classic result panel widgets, filled by ClassicSettlement.
        /// </summary>
        [SerializeField]
        private GameObject m_ClassicCalcRoot;
        [SerializeField]
        private Text m_ClassicWinOrLose;
        [SerializeField]
        private Image m_ClassicPlayerIcon;
        [SerializeField]
        private Image m_ClassicPlayerHeadwear;
        [SerializeField]
        private Text m_ClassicPlayerLevel;
        [SerializeField]
        private Text m_ClassicPlayerName;
        [SerializeField]
        private Image m_ClassicOpponentIcon;
        [SerializeField]
        private Image m_ClassicOpponentHeadwear;
        [SerializeField]
        private Text m_ClassicOpponentLevel;
        [SerializeField]
        private Text m_ClassicOpponentName;
        [SerializeField]
        private Text m_ClassicScore;
        [SerializeField]
        private Text m_ClassicCoin;
        /// <summary>
        /// Share and start are hidden on every classic settlement, so of the classic buttons only
        /// close stays shown.
        /// </summary>
        [SerializeField]
        private GameObject m_ClassicShareBtn;
        [SerializeField]
        private GameObject m_ClassicStartBtn;
        [SerializeField]
        private GameObject m_ClassicCloseBtn;

        /// <summary>
        /// Not tied to one panel; opens the statistics form with the current room data.
        /// </summary>
        [SerializeField]
        private GameObject m_StatisticsBtn;

        /// <summary>
        /// Challenge result panel widgets, filled by ChallengeSettlement.
        /// </summary>
        [SerializeField]
        private GameObject m_ChallengeCalcRoot;
        [SerializeField]
        private Text m_ChallengeWinOrLose;
        [SerializeField]
        private Text m_ChallengeCoin;
        [SerializeField]
        private Image m_ChallengeWinerIcon;
        [SerializeField]
        private Image m_ChallengeWinerHeadwear;
        [SerializeField]
        private Text m_ChallengeRoundTime;
        [SerializeField]
        private Image m_ChallengePlayerIcon;
        [SerializeField]
        private Image m_ChallengePlayerHeadwear;
        [SerializeField]
        private Text m_ChallengePlayerLevel;
        [SerializeField]
        private Text m_ChallengePlayerName;
        [SerializeField]
        private Text m_ChallengePlayerCorrectNum;
        [SerializeField]
        private Image m_ChallengeOpponentIcon;
        [SerializeField]
        private Image m_ChallengeOpponentHeadwear;
        [SerializeField]
        private Text m_ChallengeOpponentLevel;
        [SerializeField]
        private Text m_ChallengeOpponentName;
        [SerializeField]
        private Text m_ChallengeOpponentCorrectNum;
        [SerializeField]
        private GameObject m_ChallengeCloseBtn;
        [SerializeField]
        private GameObject m_ChallengeAgainGameBtn;

        /// <summary>
        /// Widgets for the challenge panel shown while the opponent has not finished, filled by
        /// ChallengeWaitingCompetitor.
        /// </summary>
        [SerializeField]
        private GameObject m_WaitingCompetrRoot;
        [SerializeField]
        private Text m_WaitingCompetrEnd;
        [SerializeField]
        private Text m_WaitingCompetrTime;
        [SerializeField]
        private Image m_WaitingCompetrPlayerIcon;
        [SerializeField]
        private Image m_WaitingCompetrPlayerHeadwear;
        [SerializeField]
        private Text m_WaitingCompetrPlayerLevel;
        [SerializeField]
        private Text m_WaitingCompetrPlayerName;
        [SerializeField]
        private Text m_WaitingCompetrPlayerScoreTime;
        [SerializeField]
        private Image m_WaitingCompetrOpponentIcon;
        [SerializeField]
        private Image m_WaitingCompetrOpponentHeadwear;
        [SerializeField]
        private Text m_WaitingCompetrOpponentLevel;
        [SerializeField]
        private Text m_WaitingCompetrOpponentName;
        [SerializeField]
        private Text m_WaitingCompetrOpponentScoreTime;
        [SerializeField]
        private GameObject m_WaitingCompetrCloseBtn;

        /// <summary>
        /// Copied from SettlementParams on open and set to null on close; any of them may be null,
        /// which the click handlers check.
        /// </summary>
        private GameFrameworkAction ShareCallBack;
        private GameFrameworkAction StartCallBack;
        private GameFrameworkAction CloseCallBack;
        private GameFrameworkAction AgainGameCallBack;

        /// <summary>
        /// Set on open; Refresh and the panel methods read m_RoomData, and OnClickStatistics passes
        /// it on.
        /// </summary>
        private SettlementParams m_SettlementParams;
        private RoomData m_RoomData;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_ClassicShareBtn), OnClickShare);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_ClassicStartBtn), OnClickStart);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_ClassicCloseBtn), OnClickClose);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_ChallengeAgainGameBtn), OnClickAgainGame);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_ChallengeCloseBtn), OnClickClose);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_WaitingCompetrCloseBtn), OnClickClose);

            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_StatisticsBtn), OnClickStatistics);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // userData must be a SettlementParams: another type throws at the cast, and null
            // throws when RoomData is read.
            m_SettlementParams = (SettlementParams)userData;
            m_RoomData = m_SettlementParams.RoomData;

            ShareCallBack = m_SettlementParams.OnClickShare;
            StartCallBack = m_SettlementParams.OnClickStart;
            CloseCallBack = m_SettlementParams.OnClickClose;
            AgainGameCallBack = m_SettlementParams.OnClickAgainGame;

            Refresh();
        }

        /// <summary>
        /// Hiding all three roots here means the next open shows only the panel that Refresh turns
        /// on.
        /// </summary>
        protected override void OnClose(object userData)
        {
            this.m_SettlementParams = null;
            ShareCallBack = null;
            StartCallBack = null;
            CloseCallBack = null;
            AgainGameCallBack = null;
            m_ClassicCalcRoot.SetActive(false);
            m_ChallengeCalcRoot.SetActive(false);
            m_WaitingCompetrRoot.SetActive(false);
            base.OnClose(userData);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        private void Refresh()
        {
            // A panel is shown only for CloseRoom or WaitingCompetr; in classic mode only
            // CloseRoom shows one, and Marathon and Duel show none, leaving the roots as OnClose
            // left them.
            switch (m_RoomData.GameMode)
            {
                case GameModeType.ClassicMode:
                    if (m_RoomData.CurRoomState == RoomStateType.CloseRoom)
                    {
                        ClassicWinOrLose();
                    }
                    else if (m_RoomData.CurRoomState == RoomStateType.WaitingCompetr)
                    {
                    }
                    break;
                case GameModeType.ChallengeMode:
                    if (m_RoomData.CurRoomState == RoomStateType.CloseRoom)
                    {
                        ChallengeWinOrLose();
                    }
                    else if (m_RoomData.CurRoomState == RoomStateType.WaitingCompetr)
                    {
                        ChallengeWaitingCompetitor();
                    }
                    break;
                case GameModeType.MarathonMode:
                    break;
                case GameModeType.DuelMode:
                    break;
            }
        }

        private void ClassicWinOrLose()
        {
            m_ClassicCalcRoot.SetActive(true);
            m_ChallengeCalcRoot.SetActive(false);
            m_WaitingCompetrRoot.SetActive(false);

            ClassicSettlement();
        }

        /// <summary>
        /// Returns before writing anything when there is no room, leaving the panel active with its
        /// earlier contents.
        /// </summary>
        private void ClassicSettlement()
        {
            if (m_RoomData == null)
            {
                return;
            }

            // These titles are literal strings, while the challenge panel reads its title through
            // Localization; the waiting title applies only when the room state is WaitingCompetr.
            m_ClassicWinOrLose.text = "Game Over";
            if (m_RoomData.CurRoomState == RoomStateType.WaitingCompetr)
            {
                m_ClassicWinOrLose.text = "Waiting Opponent";
            }

            m_ClassicPlayerName.text = GameEntry.GM.PlayerInfo.PlayerName;
            m_ClassicPlayerLevel.text = GameEntry.GM.PlayerInfo.Level.ToString();

            m_ClassicOpponentName.text = m_RoomData.OpponentPlayer.PlayerName;
            m_ClassicOpponentLevel.text = m_RoomData.OpponentPlayer.Level.ToString();

            // Head and headwear sprites for both players are loaded by ID through path lookups on
            // GameEntry.GM.
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_ClassicPlayerIcon, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_ClassicOpponentIcon, false);

            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_ClassicPlayerHeadwear, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_ClassicOpponentHeadwear, false);

            // Player count comes first, then opponent count; for example 5 and 3 give "5-3".
            m_ClassicScore.text = string.Format("{0}-{1}", m_RoomData.PlayerCollectNum(), m_RoomData.OpponentCollectNum());

            m_ClassicShareBtn.SetActive(false);
            m_ClassicStartBtn.SetActive(false);

        }

        /// <summary>
        /// Same panel setup as ClassicWinOrLose; ClassicSettlement chooses the waiting title from
        /// the room state.
        /// </summary>
        private void ClassicWaitingCompetitor()
        {
            m_ClassicCalcRoot.SetActive(true);
            m_ChallengeCalcRoot.SetActive(false);
            m_WaitingCompetrRoot.SetActive(false);
            ClassicSettlement();
        }

        private void OnClickStatistics(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.StatisticsForm, m_RoomData);
        }

        private void ChallengeWinOrLose()
        {
            m_ClassicCalcRoot.SetActive(false);
            m_ChallengeCalcRoot.SetActive(true);
            m_WaitingCompetrRoot.SetActive(false);

            ChallengeSettlement();
        }

        
        private void ChallengeSettlement()
        {
            if (m_RoomData == null)
            {
                return;
            }

            m_ChallengeWinOrLose.text = GameEntry.Localization.GetString("Settlement.GameOver");
            // Correct answers over the round limit; for example 7 correct with a limit of 10 gives
            // "7/10".
            m_ChallengeRoundTime.text = string.Format("{0}/{1}", m_RoomData.AnswerSuccessCount, GlobalData.MaxChallengeRound);
            // The opponent is shown as winner only for Lose; every other result shows the local
            // player.
            if (m_RoomData.GetChallengeModeResult() == ChallengeResultType.Lose)
            {
                ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_ChallengeWinerIcon, false);
                ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_ChallengeWinerHeadwear, false);
            }
            else
            {
                ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_ChallengeWinerIcon, false);
                ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_ChallengeWinerHeadwear, false);
            }

            m_ChallengePlayerName.text = GameEntry.GM.PlayerInfo.PlayerName;
            m_ChallengePlayerLevel.text = GameEntry.GM.PlayerInfo.Level.ToString();
            // The player's count comes from the room's AnswerSuccessCount, the opponent's from
            // OpponentPlayer.AnswerSuccessNum.
            m_ChallengePlayerCorrectNum.text = m_RoomData.AnswerSuccessCount.ToString();
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_ChallengePlayerIcon, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_ChallengePlayerHeadwear, false);

            m_ChallengeOpponentName.text = m_RoomData.OpponentPlayer.PlayerName;
            m_ChallengeOpponentLevel.text = m_RoomData.OpponentPlayer.Level.ToString();
            m_ChallengeOpponentCorrectNum.text = m_RoomData.OpponentPlayer.AnswerSuccessNum.ToString();
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_ChallengeOpponentIcon, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_ChallengeOpponentHeadwear, false);

            // The coin text is the fixed challenge reward and is not read from the room.
            m_ChallengeCoin.text = GlobalData.ChallengeRewardCoin.ToString();

            // The again-game button is hidden on every challenge settlement.
            m_ChallengeAgainGameBtn.SetActive(false);
        }

        /// <summary>
        /// The root is switched on before the null check, so with no room the panel shows whatever
        /// it held before.
        /// </summary>
        private void ChallengeWaitingCompetitor()
        {
            m_ClassicCalcRoot.SetActive(false);
            m_ChallengeCalcRoot.SetActive(false);
            m_WaitingCompetrRoot.SetActive(true);
            if (m_RoomData == null)
            {
                return;
            }

            // AnswerTotalTime is shown in its default number format, with no unit or rounding.
            m_WaitingCompetrTime.text = m_RoomData.AnswerTotalTime.ToString();
            m_WaitingCompetrPlayerName.text = GameEntry.GM.PlayerInfo.PlayerName;
            m_WaitingCompetrPlayerLevel.text = GameEntry.GM.PlayerInfo.Level.ToString();
            m_WaitingCompetrPlayerScoreTime.text = m_RoomData.AnswerSuccessCount.ToString();
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_WaitingCompetrPlayerIcon, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_WaitingCompetrPlayerHeadwear, false);

            m_WaitingCompetrOpponentName.text = m_RoomData.OpponentPlayer.PlayerName;
            m_WaitingCompetrOpponentLevel.text = m_RoomData.OpponentPlayer.Level.ToString();
            // Unlike the challenge result panel, the opponent count here comes from the room's
            // AnswerOpponentSuccessCount, not from OpponentPlayer.
            m_WaitingCompetrOpponentScoreTime.text = m_RoomData.AnswerOpponentSuccessCount.ToString();
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_WaitingCompetrOpponentIcon, false);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_WaitingCompetrOpponentHeadwear, false);
        }

        /// <summary>
        /// Close runs first, then the share callback is called if the field is not null; the start,
        /// close and again-game handlers follow the same order.
        /// </summary>
        private void OnClickShare(GameObject go)
        {
            Close();
            if (ShareCallBack != null)
            {
                ShareCallBack();
            }
        }

        private void OnClickStart(GameObject go)
        {
            Close();
            if (StartCallBack != null)
            {
                StartCallBack();
            }
        }

        /// <summary>
        /// The close buttons of all three panels route here and share one callback.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            Close();
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
        }

        private void OnClickAgainGame(GameObject go)
        {
            Close();
            if (AgainGameCallBack != null)
            {
                AgainGameCallBack();
            }
        }
    }
}
