/*
 * Shows one step of a duel: the round header, both sides' per-question marks, a turntable that
 * picks the next subject, and at the end the result and coin reward. OnOpen takes a
 * DuelModeParams, subscribes to the turntable's finish event and calls Init. Init either spins at
 * once in the normal view, or shows the special view for one second and then, through WaitMoment,
 * settles or spins. When the turntable stops, the form closes itself and opens the answer form
 * with a question of the landed subject.
 */
using System;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class DuelModeForm : UGuiForm
    {
        [SerializeField]
        private GameObject m_NormalRoot;
        [SerializeField]
        private GameObject m_SpecialRoot;
        [SerializeField]
        private GameObject m_SettlementRoot;
        [SerializeField]
        private Text m_Question;
        [SerializeField]
        private Image m_PlayerIcon;
        [SerializeField]
        private Text m_PlayerNameText;
        [SerializeField]
        private Image[] m_PlayerAnswer;
        [SerializeField]
        private Image m_OpponentIcon;
        [SerializeField]
        private Text m_OpponentNameText;
        [SerializeField]
        private Image[] m_OpponentAnswer;
        [SerializeField]
        private Color[] m_PointColors;
        [SerializeField]
        private Turntable m_Turntable;
        [SerializeField]
        public Text m_SettlementWinOrLose;
        [SerializeField]
        public Text m_SettlementDuelScore;
        [SerializeField]
        public GameObject m_SettlementBackBtn;

        /// <summary>
        /// Set on every open from userData and read by every later method, so it must carry both
        /// answer arrays and both PlayerInfo values.
        /// </summary>
        private DuelModeParams m_DuelModeParams;

        //循环赋值专用
        private int m_ColorIndex;
        
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            EventTriggerListener.Get(m_SettlementBackBtn).AddClick(OnClickBackMainMenu);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            m_DuelModeParams = (DuelModeParams)userData;
            // Subscribed before Init because a normal opening spins immediately; OnClose removes
            // the same handler, so each opening pairs one subscription with one removal.
            m_Turntable.SubOnFinishCallback(OnFinishCallback);
            Init();
        }

        protected override void OnClose(object userData)
        {
            m_Turntable.UnSubCallback(OnFinishCallback);
            base.OnClose(userData);
        }

        private void Init()
        {
            m_PlayerNameText.text = m_DuelModeParams.PlayerInfo.PlayerName;
            m_OpponentNameText.text = m_DuelModeParams.OpponentInfo.PlayerName;
            m_Question.text = GameEntry.Localization.GetString("DuelMode.xRound", m_DuelModeParams.Round);
            NormalOrSpecial(m_DuelModeParams.IsNormal);

            if (m_DuelModeParams.IsNormal)
            {
                SpinTurntable();
            }
            else
            {
                // Invoke finds WaitMoment by its name string, so renaming that method stops the
                // delayed step.
                Invoke("WaitMoment", 1f);
            }
        }

        private void NormalOrSpecial(bool isNormal)
        {
            m_NormalRoot.gameObject.SetActive(isNormal);
            m_SpecialRoot.gameObject.SetActive(!isNormal);
            m_SettlementRoot.gameObject.SetActive(false);

            // Each value in both answer arrays indexes m_PointColors, and the loop runs over
            // PlayerCorrects.Length, so OpponentCorrects and both image arrays must be at least
            // that long.
            for (int i = 0; i < m_DuelModeParams.PlayerCorrects.Length; i++)
            {
                m_ColorIndex = m_DuelModeParams.PlayerCorrects[i];
                m_PlayerAnswer[i].color = m_PointColors[m_ColorIndex];
                m_ColorIndex = m_DuelModeParams.OpponentCorrects[i];
                m_OpponentAnswer[i].color = m_PointColors[m_ColorIndex];

                // The normal view shows every mark except the last, and the special view shows
                // only the last; with four entries, normal enables slots 0 to 2 and special
                // enables slot 3 alone.
                if (isNormal)
                {
                    if (i != m_DuelModeParams.PlayerCorrects.Length - 1)
                    {
                        m_PlayerAnswer[i].enabled = true;
                        m_OpponentAnswer[i].enabled = true;
                    }
                    else
                    {
                        m_PlayerAnswer[i].enabled = false;
                        m_OpponentAnswer[i].enabled = false;
                    }
                }
                else
                {
                    if (i != m_DuelModeParams.PlayerCorrects.Length - 1)
                    {
                        m_PlayerAnswer[i].enabled = false;
                        m_OpponentAnswer[i].enabled = false;
                    }
                    else
                    {
                        m_PlayerAnswer[i].enabled = true;
                        m_OpponentAnswer[i].enabled = true;
                    }
                }
            }
        }

        private void SpinTurntable()
        {
            //清除原先的
            m_Turntable.Clear();

            //创造下一个
            SubjectType index = (SubjectType)Utility.Random.GetRandom(0, 7);
            // The random draw is cast straight to SubjectType, so every value it can return must
            // be a defined member; a Random landing is handled in OnFinishCallback.
            m_Turntable.SpinTo(index);
        }

        private void Settlement()
        {
            m_NormalRoot.gameObject.SetActive(false);
            m_SpecialRoot.gameObject.SetActive(false);
            m_SettlementRoot.gameObject.SetActive(true);
            // Both scores use the same GlobalData.GetArrayAppointNum arguments, the last index and
            // the value 2, each on that side's own array.
            int playerResult = GlobalData.GetArrayAppointNum(m_DuelModeParams.PlayerCorrects,
                m_DuelModeParams.PlayerCorrects.Length - 1, 2);
            int opponentResult = GlobalData.GetArrayAppointNum(m_DuelModeParams.OpponentCorrects,
                m_DuelModeParams.OpponentCorrects.Length - 1, 2);
            int reward = GlobalData.DuelRewardCoin[m_DuelModeParams.DifficultyChoiceID];
            // A draw pays half the reward with integer division, so a reward of 25 pays 12; a loss
            // passes 0 to AddCoin.
            if (playerResult == opponentResult)
            {
                m_SettlementWinOrLose.text = GameEntry.Localization.GetString("DuelMode.YourFlat");
                GameEntry.GM.PlayerInfo.AddCoin(reward / 2);
            }
            else if (playerResult > opponentResult)
            {
                m_SettlementWinOrLose.text = GameEntry.Localization.GetString("DuelMode.YourWin");
                GameEntry.GM.PlayerInfo.AddCoin(reward);
            }
            else if (playerResult < opponentResult)
            {
                m_SettlementWinOrLose.text = GameEntry.Localization.GetString("DuelMode.YourLose");
                GameEntry.GM.PlayerInfo.AddCoin(0);
            }
            m_SettlementDuelScore.text = $"{playerResult}-{opponentResult}";
        }

        private void WaitMoment()
        {
            // Reached one second after a non-normal opening: a finished duel settles here,
            // otherwise the form switches to the normal view and spins.
            if (m_DuelModeParams.IsSettlement)
            {
                Settlement();
            }
            else
            {
                NormalOrSpecial(true);
                SpinTurntable();
            }
        }

        #region Call back
        private void OnFinishCallback(SubjectType sub)
        {
            // Closing first runs OnClose, which unsubscribes this handler before the answer form
            // opens.
            Close();

            //出题 (a Random landing takes a question of a random subject)
            DRQuestionQueue question = sub == SubjectType.Random ? GameEntry.GM.Question() : GameEntry.GM.Question(sub);
            GameEntry.UI.OpenUIForm(UIFormId.AnswerForm, new AnswerData(question, false));
        }

        private void OnClickBackMainMenu(GameObject go)
        {
            Close();
            // A direct cast: the current procedure must be a ProcedureGame or null, otherwise this
            // throws InvalidCastException.
            var procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
        }
        #endregion
    }
}
