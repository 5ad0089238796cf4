/*
 * Shows marathon mode either as an intro page with the best score and the reward rates, or after a
 * run as a settlement page that computes and grants the coins earned. MarathonParams decides which
 * root is active, and a how-to-play panel overlays either one. Start and try-again both reset the
 * current room's score and open the answer form with a question from the parameterless
 * GM.Question(). Back clears the room and asks the game procedure to move on.
 */
using GameFramework;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class MarathonModeForm : UGuiForm
    {
        [SerializeField]
        public GameObject m_BackBtn;
        [SerializeField]
        public GameObject m_HelpBackBtn;
        [SerializeField]
        public GameObject m_NormalRoot;
        [SerializeField]
        public GameObject m_SettlementRoot;
        [SerializeField]
        public GameObject m_HowToPlayRoot;
        [SerializeField]
        public Text m_NormalMaxCorrectNum;
        [SerializeField]
        public Text m_NormalOneCorrectNum;
        [SerializeField]
        public Text m_NormalTwentyCorrectNum;
        [SerializeField]
        public GameObject m_NormalStartGameBtn;
        [SerializeField]
        public GameObject m_NormalHelpBtn;
        [SerializeField]
        public Text m_SettlementMaxCorrectNum;
        [SerializeField]
        public Text m_SettlementCorrectNum;
        [SerializeField]
        public Text m_SettlementRewardNum;
        [SerializeField]
        public Text m_SettlementBonusNum;
        [SerializeField]
        public Text m_SettlementAllScore;
        [SerializeField]
        public GameObject m_SettlementTryAgainBtn;

        private MarathonParams m_Params;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            EventTriggerListener.Get(m_BackBtn).AddClick(OnBackToMainMenu);
            EventTriggerListener.Get(m_HelpBackBtn).AddClick(OnBackToMarathon);
            EventTriggerListener.Get(m_NormalStartGameBtn).AddClick(OnEnterGame);
            EventTriggerListener.Get(m_NormalHelpBtn).AddClick(OnHelp);
            EventTriggerListener.Get(m_SettlementTryAgainBtn).AddClick(OnEnterGame);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            m_Params = (MarathonParams) userData;
            // The cast lets null through to this check, while a userData of another type throws at
            // the cast instead.
            if (m_Params == null)
            {
                Log.Warning("MarathonParams is invalid when open MarathonModeForm.");
                return;
            }
            m_NormalRoot.SetActive(m_Params.IsNormal);
            m_SettlementRoot.SetActive(!m_Params.IsNormal);
            if (m_Params.IsNormal)
            {
                m_NormalMaxCorrectNum.text = GameEntry.GM.PlayerInfo.MarathonMaxCorrect.ToString();
                m_NormalOneCorrectNum.text = GlobalData.MarathonOneReward.ToString();
                m_NormalTwentyCorrectNum.text = GlobalData.MarathonTwentyReward.ToString();
            }
            else
            {
                int allCorrect = m_Params.RoomData.AnswerSuccessCount;
                m_SettlementMaxCorrectNum.text = GameEntry.GM.PlayerInfo.MarathonMaxCorrect.ToString();
                m_SettlementCorrectNum.text = allCorrect.ToString();
                // Each correct answer pays MarathonOneReward, plus MarathonTwentyReward for every
                // full 20; integer division drops the remainder, so 45 correct earns 45 single
                // rewards and 2 bonuses.
                int answerReward = allCorrect * GlobalData.MarathonOneReward;
                m_SettlementRewardNum.text = answerReward.ToString();
                int bonusReward = allCorrect / 20 * GlobalData.MarathonTwentyReward;
                m_SettlementBonusNum.text = bonusReward.ToString();
                m_SettlementAllScore.text = (answerReward + bonusReward).ToString();
                // The grant happens inside OnOpen itself, once for each settlement opening.
                GameEntry.GM.PlayerInfo.AddCoin(answerReward + bonusReward);
            }
            GameEntry.Reporter.SoloShow();
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        #region 点击回调
        private void OnEnterGame(GameObject go)
        {
            Close();
            // Resetting before the question is drawn makes try-again start from zero; CurRoom must
            // be non-null here.
            GameEntry.GM.CurRoom.ResetScore();
            DRQuestionQueue question = GameEntry.GM.Question();
            GameEntry.UI.OpenUIForm(UIFormId.AnswerForm, new AnswerData(question, false));

            GameEntry.Reporter.SoloStartClick();
        }

        private void OnBackToMainMenu(GameObject go)
        {
            Close();
            GameEntry.GM.ClearRoomNull();
            // The current procedure must be a ProcedureGame or null, otherwise the direct cast
            // throws.
            var procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
        }

        private void OnBackToMarathon(GameObject go)
        {
            // Only the overlay is hidden; the normal or settlement root stays as it was.
            m_HowToPlayRoot.SetActive(false);
        }

        private void OnHelp(GameObject go)
        {
            m_HowToPlayRoot.SetActive(true);
        }
        #endregion
    }
}
