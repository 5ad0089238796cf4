/*
 * A panel inside the duel selection form that previews a chosen duel: both players' levels and
 * names, and the tier's reward and ticket cost. OpenForm stores the selection and activates the
 * panel. Start pays the ticket through PlayerInfo.UseCoin, and only on success closes this panel
 * and the selection form, starts the duel through GM and opens DuelModeForm in its normal
 * first-round view. Back just closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SelectDuelReady : XMonoBehavior
    {
        [SerializeField]
        private GameObject m_ReadyBackBtn;
        [SerializeField]
        private Text m_RewardCoinText;
        [SerializeField]
        private Text m_GameTicketText;
        [SerializeField]
        private GameObject m_StartGameBtn;
        
        [SerializeField]
        private Image m_PlayerIcon;
        [SerializeField]
        private Text m_PlayerLevelText;
        [SerializeField]
        private Text m_PlayerNameText;

        [SerializeField]
        private Image m_OpponentIcon;
        [SerializeField]
        private Text m_OpponentLevelText;
        [SerializeField]
        private Text m_OpponentNameText;

        /// <summary>
        /// Read from the tables in OpenForm, so the ticket charged matches the price shown.
        /// </summary>
        private int m_RewardCoin;
        private int m_GameTicket;

        private PlayerInfo m_PlayerInfo;
        private PlayerInfo m_OpponentInfo;

        /// <summary>
        /// The owning selection form, set by OpenForm and closed when the duel starts; OpenForm
        /// must run before Start is clicked.
        /// </summary>
        private SelectDuelForm m_SelectDuelForm;
        private int m_ChoiceID;

        protected override void OnAwake()
        {
            EventTriggerListener.Get(m_ReadyBackBtn).AddClick(OnClickReadyBackSelectDuel);
            EventTriggerListener.Get(m_StartGameBtn).AddClick(OnEnterDuelGame);
        }

        public void OpenForm(PlayerInfo playerInfo,PlayerInfo opponentInfo, int choiceID, SelectDuelForm userData)
        {
            m_SelectDuelForm = userData;
            m_PlayerInfo = playerInfo;
            m_OpponentInfo = opponentInfo;
            m_ChoiceID = choiceID;
            // choiceID must be a valid index into both coin tables; SelectDuelForm passes the
            // clicked button's index.
            m_RewardCoin = GlobalData.DuelRewardCoin[m_ChoiceID];
            m_GameTicket = GlobalData.DuelGameTicketCoin[m_ChoiceID];
            InitInfo(playerInfo,opponentInfo);
            m_RewardCoinText.text = m_RewardCoin.ToString();
            m_GameTicketText.text = m_GameTicket.ToString();
            gameObject.SetActive(true);
        }

        private void InitInfo(PlayerInfo player, PlayerInfo opponent)
        {
            m_PlayerLevelText.text = player.Level.ToString();
            m_PlayerNameText.text = player.PlayerName;
            m_OpponentLevelText.text = opponent.Level.ToString();
            m_OpponentNameText.text = opponent.PlayerName;
        }

        #region 点击回调
        private void OnClickReadyBackSelectDuel(GameObject go)
        {
            Close(true);
        }

        private void OnEnterDuelGame(GameObject go)
        {
            // The ticket is spent before the duel starts; on a shortage nothing is spent and the
            // "more coins" offer opens instead.
            GameEntry.GM.PlayerInfo.UseCoin(m_GameTicket, EnterDuelGame, () =>
            {
                UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm,
                    new AdvertiseParams
                    {
                        Mode = AdvertiseType.PurchaseCoin,
                        Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinTitle"),
                        Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinMessage"),
                        ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinConfirm"),
                        IsVideoIconActive = false
                    });
            });
        }

        private void EnterDuelGame()
        {
            Close(true);
            m_SelectDuelForm.Close();
            // The duel form receives RoomData's own arrays, not copies; IsNormal true with Round 1
            // makes it spin immediately.
            RoomData roomData = GameEntry.GM.StartDuelGame(m_OpponentInfo, m_ChoiceID);
            GameEntry.UI.OpenUIForm(UIFormId.DuelModeForm,
                new DuelModeParams()
                {
                    IsNormal = true,
                    IsSettlement = false,
                    DifficultyChoiceID = m_ChoiceID,
                    PlayerCorrects = roomData.PlayerCollect,
                    OpponentCorrects = roomData.OpponentCollect,
                    Round = 1,
                    PlayerInfo = m_PlayerInfo,
                    OpponentInfo = m_OpponentInfo
                });
        }
        #endregion
    }
}
