/*
 * Shows one room of the main menu list as a row and reacts when the player clicks it. SetData
 * stores the RoomData and the owning MainMenuForm, names the GameObject after the room, and Init
 * fills in the opponent's level, name and head icon plus a round and score line that depend on the
 * game mode. Each frame, UpdateFrame refreshes the countdown tip for open classic and challenge
 * rooms, and it records the last state it saw so the closed layout is drawn when the room turns to
 * CloseRoom. A click is routed first on room state, then on game mode: either the room becomes
 * GameEntry.GM.CurRoom and its form opens, or the settlement form opens.
 */
namespace MyGame
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// One room row in the main menu list. SetData must be called before the first frame update,
    /// since UpdateFrame and OnClick read m_RoomData without a null check.
    /// </summary>
    public class PlayerItem : XMonoBehavior
    {
        [SerializeField]
        private Image m_HeadIcon;

        [SerializeField]
        private Text m_Level;

        [SerializeField]
        private Text m_PlayerName;

        [SerializeField]
        private Text m_Round;

        [SerializeField]
        private Text m_Tips;

        [SerializeField]
        private Image m_Language;

        [SerializeField]
        private Text m_Score;

        private RoomData m_RoomData;

        private MainMenuForm m_MainMenuForm;

        /// <summary>
        /// Last room state seen by UpdateFrame. Comparing against it lets ShowCloseUI run on the
        /// change into CloseRoom rather than on every frame.
        /// </summary>
        private RoomStateType m_roomState;

        protected override void OnAwake()
        {
            // Registers OnClick on this row's GameObject at wake, before SetData has supplied room
            // data.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(gameObject), OnClick, true);
        }



        protected override void UpdateFrame(float time)
        {
            //状态转换时不开始定时器
            if (m_RoomData.CurRoomState != RoomStateType.CloseRoom)
            {
                if (m_RoomData.GameMode == GameModeType.ClassicMode)
                {
                    // The tip text is rebuilt every frame from the room timer in hours, minutes
                    // and seconds. Marathon and duel rooms get no tip.
                    m_Tips.text = GameEntry.Localization.GetString("PlayerItem.Tip1", m_RoomData.Timer.GetTime_HMS());
                }
                else if (m_RoomData.GameMode == GameModeType.ChallengeMode)
                {
                    m_Tips.text = GameEntry.Localization.GetString("PlayerItem.Tip2", m_RoomData.Timer.GetTime_HMS());
                }
                else if (m_RoomData.GameMode == GameModeType.MarathonMode)
                {
                }
                else if (m_RoomData.GameMode == GameModeType.DuelMode)
                {
                }

                // Storing the open state here is what lets the else branch detect the later
                // transition into CloseRoom.
                m_roomState = m_RoomData.CurRoomState;
            }
            else
            {
                if (m_roomState != m_RoomData.CurRoomState)
                {
                    ShowCloseUI();
                    m_roomState = m_RoomData.CurRoomState;
                }
            }
        }

        public void SetData(RoomData roomData, MainMenuForm mainMenuForm)
        {
            m_RoomData = roomData;

            m_MainMenuForm = mainMenuForm;

            // For room ID 7 the GameObject is named "Room - 7".
            gameObject.name = string.Format("Room - {0}", m_RoomData.RoomID);

            GameFramework.Log.Info(m_RoomData.ToString());
            Init();
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void Init()
        {
            m_Level.text = m_RoomData.OpponentPlayer.Level.ToString();
            m_PlayerName.text = m_RoomData.OpponentPlayer.PlayerName;

            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_HeadIcon, false);

            if (m_RoomData.CurRoomState != RoomStateType.CloseRoom)
            {
                if (m_RoomData.GameMode == GameModeType.ClassicMode)
                {
                    m_Round.text = GameEntry.Localization.GetString("PlayerItem.Round", m_RoomData.Round);

                    // The classic score shows the player's collected count against the opponent's.
                    m_Score.text = string.Format("{0} - {1}", m_RoomData.PlayerCollectNum(), m_RoomData.OpponentCollectNum());
                }
                else if (m_RoomData.GameMode == GameModeType.ChallengeMode)
                {
                    // The challenge round is the number of questions already answered. With 4
                    // correct and 2 wrong, the row shows round 6 out of
                    // GlobalData.MaxChallengeRound.
                    int curRoundNum = m_RoomData.AnswerSuccessCount + m_RoomData.AnswerFailedCount;
                    m_Round.text = GameEntry.Localization.GetString("PlayerItem.ChallengeRound", curRoundNum, GlobalData.MaxChallengeRound);
                    m_Score.text = string.Format("{0} - {1}", m_RoomData.AnswerSuccessCount, m_RoomData.AnswerOpponentSuccessCount);
                }
                else if (m_RoomData.GameMode == GameModeType.MarathonMode)
                {
                    m_Round.text = GameEntry.Localization.GetString("PlayerItem.Marathon");

                }
                else if (m_RoomData.GameMode == GameModeType.DuelMode)
                {
                  m_Round.text = GameEntry.Localization.GetString("PlayerItem.Duel");
                }
            }
            else
            {
                ShowCloseUI();
            }
        }

        private void ShowCloseUI()
        {
            // The tip is cleared here. Only classic and challenge rooms rewrite the score; other
            // modes keep their existing score text.
            m_Round.text = GameEntry.Localization.GetString("MainMenu.CloseRoom");
            m_Tips.text = string.Empty;
            if (m_RoomData.GameMode == GameModeType.ClassicMode)
            {
                m_Score.text = string.Format("{0} - {1}", m_RoomData.PlayerCollectNum(), m_RoomData.OpponentCollectNum());
            }
            else if (m_RoomData.GameMode == GameModeType.ChallengeMode)
            {
                m_Score.text = string.Format("{0} - {1}", m_RoomData.AnswerSuccessCount, m_RoomData.AnswerOpponentSuccessCount);
            }
        }

        //选择了哪个房间
        /// <summary>
        /// 进入游戏模式
        /// </summary>
        /// <param name="isCloseMainmenu">临时处理 答题房间问题 需要进入后返回菜单</param>
        private void ChooseTable(bool isCloseMainmenu = true)
        {
            // Advances the procedure only while the menu procedure is current; otherwise only the
            // current-room assignment and the close below take place.
            ProcedureMenu procedureMenu = GameEntry.Procedure.CurrentProcedure as ProcedureMenu;
            if (procedureMenu != null)
                procedureMenu.EnterNextProcedure();

            GameEntry.GM.CurRoom = m_RoomData;
            //关闭界面

            //临时处理 答题房间问题 需要进入后返回菜单
            if (isCloseMainmenu)
            {
                // Every caller in this class uses the default, so the menu form is always closed
                // after entering a room.
                m_MainMenuForm.Close();
            }
        }

        private void OnClick(GameObject go)
        {
            switch (m_RoomData.CurRoomState)
            {
                case RoomStateType.UnderWay:
                    Room_UnderWay();
                    break;
                case RoomStateType.WaitingCompetr:
                    Room_WaitingCompetr();
                    break;
                case RoomStateType.CloseRoom:
                    Room_CloseRoom();
                    break;
            }
        }

        private void Room_UnderWay()
        {
            // Runs for every mode, so marathon and duel rooms still become the current room and
            // close the menu, even though no form opens for them.
            ChooseTable();

            switch (m_RoomData.GameMode)
            {
                case GameModeType.ClassicMode:
                    //打开请求答题界面
                    GameEntry.UI.OpenUIForm(UIFormId.ClassicModeForm, m_RoomData);
                    break;
                case GameModeType.ChallengeMode:
                    //打开请求答题界面
                    DRQuestionQueue questions = GameEntry.GM.Question();
                    GameEntry.UI.OpenUIForm(UIFormId.AnswerForm, new AnswerData(questions, false));
                    break;
                case GameModeType.MarathonMode:
                    break;
                case GameModeType.DuelMode:
                    break;
            }

        }

        private void Room_WaitingCompetr()
        {
            switch (m_RoomData.GameMode)
            {
                case GameModeType.ClassicMode:
                    ChooseTable();
                    GameEntry.UI.OpenUIForm(UIFormId.ClassicModeForm, m_RoomData);
                    break;
                case GameModeType.ChallengeMode:
                    // A challenge room that is waiting on the opponent shows its settlement
                    // without calling ChooseTable, so CurRoom and the menu stay as they are.
                    GameEntry.UI.OpenUIForm(UIFormId.SettlementForm, new SettlementParams() { RoomData = m_RoomData,OnClickStart = null,OnClickClose = null,OnClickShare = null, OnClickAgainGame = null});
                    break;
                case GameModeType.MarathonMode:
                    break;
                case GameModeType.DuelMode:
                    break;
            }
        }

        private void Room_CloseRoom()
        {
            switch (m_RoomData.GameMode)
            {
                case GameModeType.ClassicMode:
                    // Closed classic and challenge rooms open the settlement form with every
                    // callback left null, and they do not become the current room.
                    GameEntry.UI.OpenUIForm(UIFormId.SettlementForm, new SettlementParams() { RoomData = m_RoomData, OnClickStart = null, OnClickClose = null, OnClickShare = null,OnClickAgainGame = null });
                    break;
                case GameModeType.ChallengeMode:
                    GameEntry.UI.OpenUIForm(UIFormId.SettlementForm, new SettlementParams() { RoomData = m_RoomData, OnClickStart = null, OnClickClose = null, OnClickShare = null, OnClickAgainGame = null });
                    break;
                case GameModeType.MarathonMode:
                    break;
                case GameModeType.DuelMode:
                    break;
            }
        }
    }
}
