/*
 * Lets the player choose a duel tier. Each tier's button shows its reward and ticket price from
 * GlobalData, and a click passes its index and a random opponent to the ready panel. Current coins
 * are refreshed on each opening, and a help panel and a back button to the game procedure complete
 * the page.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SelectDuelForm : UGuiForm
    {
        [SerializeField]
        private GameObject m_SelectRoot;
        [SerializeField]
        private GameObject m_HowToPlayRoot;
        [SerializeField]
        private SelectDuelReady m_ReadyRoot;
        [SerializeField]
        private GameObject m_BackBtn;
        [SerializeField]
        private GameObject m_HelpBtn;
        [SerializeField]
        private GameObject m_HelpBackBtn;
        [SerializeField]
        private Text m_CurCoinText;
        [SerializeField]
        private Text[] m_RewardCoinText;
        [SerializeField]
        private GameObject[] m_StartGameBtns;
        [SerializeField]
        private Text[] m_GameTicketText;
       
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Loops over DuelRewardCoin's length, so DuelGameTicketCoin and the three serialized
            // arrays must be at least as long; each button's index i is bound as its click
            // argument and later used as the tier ID.
            for (int i = 0; i < GlobalData.DuelRewardCoin.Length; i++)
            {
                m_RewardCoinText[i].text = GlobalData.DuelRewardCoin[i].ToString();
                m_GameTicketText[i].text = GlobalData.DuelGameTicketCoin[i].ToString();
                EventTriggerListener.Get(m_StartGameBtns[i], i).AddClick(OnClickDuelMode, false);
            }

            EventTriggerListener.Get(m_BackBtn).AddClick(OnClickBackMainMenu);
            EventTriggerListener.Get(m_HelpBtn).AddClick(OnClickHelp);
            EventTriggerListener.Get(m_HelpBackBtn).AddClick(OnClickHTPBackSelectDuel);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Refreshed on every open, not in OnInit, so coin changes since initialization show.
            m_CurCoinText.text = GameEntry.GM.PlayerInfo.Coin.ToString();
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        #region 点击回调
        private void OnClickBackMainMenu(GameObject go)
        {
            Close();
            var procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
        }

        private void OnClickHelp(GameObject go)
        {
            m_HowToPlayRoot.SetActive(true);
        }

        private void OnClickHTPBackSelectDuel(GameObject go)
        {
            // Closes the panel through XMonoBehavior, while OnClickHelp opens it with a plain
            // SetActive.
            m_HowToPlayRoot.GetComponent<XMonoBehavior>().Close(true);
        }

        private void OnClickDuelMode(GameObject go, int id)
        {
            //切换到准备界面
            var opponentInfo = GlobalData.CreateRandomOpponent();
            m_ReadyRoot.OpenForm(GameEntry.GM.PlayerInfo, opponentInfo, id, this);
        }
        #endregion
    }
}
