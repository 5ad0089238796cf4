/*
 * Keeps the player's profile, the list of game rooms, collectible cards, achievements, owned
 * headwear and tutorial progress, loading each from the framework settings store and writing it
 * back. Start loads the player, achievements, headwear and guide step, subscribes to the refresh
 * event and starts the free-life countdown. InitData must then be called to load rooms and cards,
 * build the headwear catalogue and fill in a missing name or head. Only after that are rooms and
 * cards saved. Update drives every saved room, the three player cards and the life timer each
 * frame. UI code is told of refresh events through OnRefreshCallBack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using DG.Tweening;
using GameFramework;
using UnityEngine;
using GameFramework.Event;
using GameFramework.Resource;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace MyGame
{
    public class GameManager : GameFrameworkComponent
    {
        // 玩家信息 (always saved under id 0, also after an in-game restart that keeps the id counter)
        private PlayerInfo m_PlayerInfo = new PlayerInfo(0);
        // 当前房间数据
        private RoomData m_CurRoom = null;
        // 房间数据列表
        private List<RoomData> m_RoomList = new List<RoomData>();

        #region SaveRoomList保存数据
        // 保存房间数据列表
        private const string SaveRoomListKey = "Answer.SavaRoomList";
        // Set by InitData; before it the room and card lists are still empty and are not saved.
        private bool m_DataInited = false;
        #endregion

        #region 智慧通关
        // 玩家通关卡片数组
        private CollectCardData[] m_CollectCardArray = new CollectCardData[] { new CollectCardData(),
            new CollectCardData(), new CollectCardData() };
        // 所有可供收集卡片列表
        private List<CollectCardData> m_GameAllCardsList = new List<CollectCardData>();
        // 保存智慧通关玩家的收集信息
        private const string SaveCollectCardArrayKey = "Answer.CollectCards";
        // 保存所有可收集卡片信息
        private const string SaveGameAllCardsKey = "Answer.GameAllCards";
        #endregion

        #region 限时通关
        /// <summary>
        /// Runs the countdown to the next free life. It is null whenever no life is being
        /// regenerated, which also makes GetCountdown return 0.
        /// </summary>
        private TimerUtility m_TimerUtil;
        /// <summary>
        /// True while a free-life countdown is pending. It is set when the timer is created and
        /// cleared by the timer's callback or by ResetPlayerFreeLife.
        /// </summary>
        private bool m_FreeAddingLife = false;
        #endregion

        #region 成就系统
        // 已完成的成就
        private List<int> m_AchievementDone = new List<int>();
        /// <summary>
        /// Settings key for the ids in m_AchievementDone, stored as an array of decimal strings.
        /// </summary>
        private const string SaveAchievementDoneIds = "Answer.SaveAchievementDoneIds";
        #endregion

        #region 头饰收集
        /// <summary>
        /// Ids of headwear the player owns. CollectHeadwear keeps them free of duplicates, and they
        /// are saved as decimal strings.
        /// </summary>
        private List<int> m_CollectedHeadwears = new List<int>();
        /// <summary>
        /// Headwear catalogue built by InitAllHeadwear from goods rows of type 5. It stays empty
        /// until InitData runs.
        /// </summary>
        private List<HeadwearData> m_AllHeadwear = new List<HeadwearData>();
        /// <summary>
        /// Settings key for m_CollectedHeadwears.
        /// </summary>
        private const string AnswerSaveCollectedHeadwear = "Answer.CollectedHeadwears";
        #endregion

        #region 新手引导
        /// <summary>
        /// Settings key under which the tutorial step index is stored as an int.
        /// </summary>
        private const string AnswerSaveGuide = "Answer.SaveGuide";
        /// <summary>
        /// Current tutorial step. Values 0 to 3 are still pending, and anything above 3 counts as
        /// done (see IsGuideDone).
        /// </summary>
        private int m_GuideIndex = 0;
        #endregion

        #region 通知刷新
        // 通知UI刷新
        public GameFrameworkAction<object> OnRefreshCallBack { get; set; }
        #endregion

        // 开始Game自身初始化
        protected void Start()
        {
            // 获取加载玩家信息
            m_PlayerInfo.LoadData();

            // 加载成就数据
            LoadAchievementDone();
            // 加载头饰数据
            LoadCollectedHeadwears();

            // 加载指引
            LoadGuide();

            // 订阅刷新事件
            SubscribeRefreshEvent();

            // 免费生成体验
            FreeAddPlayerLife();
        }

        // 补充一些玩家的缺失信息
        void CompletePlayerInfo()
        {
            // A player with no saved name is treated as new: a random name is made, and the name,
            // headwear 0, score 0 and accuracy 0 are all posted to the server.
            if (string.IsNullOrEmpty(m_PlayerInfo.PlayerName))
            {
                // 玩家名字
                m_PlayerInfo.PlayerName = GlobalData.RandomPlayerName();

                //向服务器发送
                HttpHelper.Instance.PostName(m_PlayerInfo.PlayerName);
                HttpHelper.Instance.PostHeadwear(0);

                HttpHelper.Instance.PostScore(0);
                HttpHelper.Instance.PostAccuracy(0);
            }
            // Valid head ids run from 1 to 7, matching the cases in GetHeadPath. Random.Range with
            // int bounds excludes 8, so the replacement is also 1 to 7.
            if (m_PlayerInfo.PlayerHeadID < 1 || m_PlayerInfo.PlayerHeadID > 7)
            {
                // 玩家头像
                m_PlayerInfo.PlayerHeadID = UnityEngine.Random.Range(1, 8);

                // 向服务器发送
                HttpHelper.Instance.PostHead(m_PlayerInfo.PlayerHeadID);
            }
        }

        // 销毁GameManager时保存数据
        protected void OnDestroy()
        {
            // Every store is written here (rooms and cards once InitData has loaded them). On pause
            // only the room list is saved, so the other data depends on this method running.
            if (m_DataInited)
            {
                SaveAllRoomList();
                SaveMainMenuCollectCards();
                SaveGameAllCards();
            }
            // Achievements, guide step and headwear are loaded in Start rather than InitData, so
            // they are written even when InitData never ran.
            SaveAchievementDone();
            SaveGuide();
            SaveCollectedHeadwears();
            // Pairs with the subscription made in Start, so the event system drops its reference
            // to OnRefreshSuccess.
            UnSubscribeRefreshEvent();
        }

        // 外部需要加载存档数据
        public void InitData()
        {
            // Order matters: rooms load first, then the saved cards are reconciled with the card
            // table, the headwear catalogue is built, and the player info is completed, which may
            // post to the server. The flag is set last, so saving starts only after every load.
            LoadAllRoomList();
            CardsCorrectionIntegrity();
            InitAllHeadwear();
            CompletePlayerInfo();
            m_DataInited = true;
        }

        // 游戏暂停或退出FundPlay事件回调
        private void OnApplicationPause(bool pause)
        {
            // Only rooms are saved on pause. Achievements, headwear and guide step are written
            // whenever they change, and cards only in OnDestroy.
            if (pause && m_DataInited)
            {
                SaveAllRoomList();
            }
        }

        // 更新房间和卡片状态
        protected void Update()
        {
            // Walking from the end means an entry removed at index i during its own update does
            // not shift the entries still to be visited.
            for (int i = m_RoomList.Count - 1; i >= 0; i--)
            {
                m_RoomList[i].UpdateRoom();
            }
            for (int i = m_CollectCardArray.Length - 1; i >= 0; i--)
            {
                // 更新解锁卡片状态
                m_CollectCardArray[i].UpdateCard();
            }

            // 限时模式修补体力
            if (m_TimerUtil != null)
            {
                // Feeds frame time to the free-life timer created in FreeAddPlayerLife.
                m_TimerUtil.Update(Time.deltaTime);
            }
        }

        // ChallengeResultPanel通过经典和指定参数创建和加入游戏房间
        public RoomData StartNewGame(GameModeType mode, LanguageType language,
            OpponentType opponent)
        {
            // 获取新的房间ID
            int newRoomId = m_RoomList.Count;
            // 创建房间对手
            PlayerInfo playerInfo = GlobalData.CreateRandomOpponent();

            // The new room's id is the current list count: with 3 rooms in the list, the next one
            // gets id 3.
            RoomData roomData = RoomData.OpenRoom(newRoomId, mode, language,
                opponent, playerInfo);
            // Of the three Start methods, only this one adds its room to m_RoomList. So only these
            // rooms are updated in Update, saved and found by FindRoomActivity.
            m_RoomList.Add(roomData);

            // 更新引用
            m_CurRoom = roomData;
            return m_CurRoom;
        }

        // 通过马拉松参数创建和加入游戏房间
        public RoomData StartMarathonGame()
        {
            // 获取新的房间ID
            int newRoomId = m_RoomList.Count;

            // 创建房间
            RoomData roomData = RoomData.OpenRoom(newRoomId, GameModeType.MarathonMode,
                LanguageType.SimplifiedChinese, OpponentType.Random, null);

            // 更新引用
            m_CurRoom = roomData;
            // The marathon room is held only in m_CurRoom. Since the list count does not grow, the
            // next room opened receives the same id.
            return m_CurRoom;
        }

        // 通过对手信息创建和加入游戏房间
        public RoomData StartDuelGame(PlayerInfo playerInfo, int choiceID)
        {
            // 获取新的房间ID
            int newRoomId = m_RoomList.Count;

            // Opened like the marathon room but with the caller's opponent, and likewise kept only
            // in m_CurRoom.
            RoomData roomData = RoomData.OpenRoom(newRoomId, GameModeType.DuelMode,
                LanguageType.SimplifiedChinese, OpponentType.Random, playerInfo);

            // 设置选择的难度
            roomData.SetDuelDifficultyChoice(choiceID);

            // 更新引用
            m_CurRoom = roomData;
            return m_CurRoom;
        }

        // 修改当前对局房间状态
        public void SetCurRoomState(RoomStateType roomStateType)
        {
            // Does nothing when no room is current, for example after ClearRoomNull.
            if (CurRoom == null) return;
            CurRoom.SetRoomState(roomStateType);
        }

        public void ClearRoomNull()
        {
            // Drops only the reference; a room that was added to m_RoomList stays there.
            m_CurRoom = null;
        }

        // 从对局房间中获取一个Question
        public DRQuestionQueue Question(SubjectType subjectType)
        {
            // Returns null when no room is current.
            if (m_CurRoom == null) return null;
            return m_CurRoom.RandomQuestion(subjectType);
        }

        // 随机一个科目，然后从房间中获取一个Question
        public DRQuestionQueue Question()
        {
            if (m_CurRoom == null) return null;
            // Draws a subject index from 0 up to but not including SubjectType.Random, so the
            // Random entry itself is never asked for.
            SubjectType subjectType = (SubjectType)Utility.Random.GetRandom(0, (int)SubjectType.Random);
            return m_CurRoom.RandomQuestion(subjectType);
        }

        // 游戏过程中查找某间房间是否还存在 find
        public bool FindRoomActivity(int id)
        {
            // Linear search by RoomID over the listed rooms only; a room held only in m_CurRoom is
            // not found.
            foreach (RoomData roomData in m_RoomList)
            {
                if (roomData.RoomID == id)
                    return true;
            }
            return false;
        }

        // 保存房间数据列表
        public void SaveAllRoomList()
        {
            // Each room becomes its own JSON string, and the whole list replaces the previous save
            // under a single key.
            List<string> jsonList = new List<string>();

            foreach (RoomData roomData in m_RoomList)
            {
                jsonList.Add(roomData.ToJson());
            }
            GameEntry.Setting.SetObject<List<string>>(SaveRoomListKey, jsonList);
        }

        // 获取房间数据列表
        bool LoadAllRoomList()
        {
            // Loads only into an empty list, so a second call cannot duplicate rooms. It returns
            // false when nothing is saved or rooms are already present.
            if (GameEntry.Setting.HasSetting(SaveRoomListKey) && m_RoomList.Count <= 0)
            {
                m_RoomList.Clear();
                List<string> jsonList = GameEntry.Setting.GetObject<List<string>>(SaveRoomListKey);
                foreach (string roomjson in jsonList)
                {
                    Log.Info(roomjson);
                    RoomData roomData = new RoomData(-1, 9999f);
                    roomData.FromDict(roomjson);
                    m_RoomList.Add(roomData);
                }
                return true;
            }
            return false;
        }

        // 保存智慧通关的收集情况
        public void SaveMainMenuCollectCards()
        {
            // A slot whose card Id is negative is saved as an empty string, which keeps the array
            // length and slot positions. Ids 4, -1, 7 save as the JSON of card 4, an empty string,
            // then the JSON of card 7.
            string[] jsons = new string[m_CollectCardArray.Length];
            for (int i = 0; i < m_CollectCardArray.Length; i++)
            {
                if (m_CollectCardArray[i].Id >= 0)
                {
                    jsons[i] = m_CollectCardArray[i].ToJson();
                }
                else
                {
                    jsons[i] = String.Empty;
                }
            }
            GameEntry.Setting.SetObject<string[]>(SaveCollectCardArrayKey, jsons);
        }

        // 获取智慧通关收集情况
        bool LoadMainMenuCollectCards()
        {
            // Saved entries are applied by index, so each slot comes back in the position
            // SaveMainMenuCollectCards wrote it.
            if (GameEntry.Setting.HasSetting(SaveCollectCardArrayKey))
            {
                string[] jsons = GameEntry.Setting.GetObject<string[]>(SaveCollectCardArrayKey);
                for (int i = 0; i < jsons.Length; i++)
                {
                    m_CollectCardArray[i].FromDict(jsons[i], true);
                }
                return true;
            }
            return false;
        }

        // 保存卡片收集数据列表
        public void SaveGameAllCards()
        {
            // Every card is saved, collected or not, as one JSON string per card in list order.
            string[] jsons = new string[m_GameAllCardsList.Count];
            for (int i = 0; i < m_GameAllCardsList.Count; i++)
            {
                jsons[i] = m_GameAllCardsList[i].ToJson();
            }

            GameEntry.Setting.SetObject<string[]>(SaveGameAllCardsKey, jsons);
        }

        // 获取卡片收集数据列表
        bool LoadGameAllCards()
        {
            if (GameEntry.Setting.HasSetting(SaveGameAllCardsKey))
            {
                // Clears first so the saved list replaces, rather than extends, the one in memory.
                m_GameAllCardsList.Clear();
                List<string> jsons = GameEntry.Setting.GetObject<List<string>>(SaveGameAllCardsKey);
                foreach (string json in jsons)
                {
                    Log.Info(json);
                    CollectCardData cardData = new CollectCardData();
                    cardData.FromDict(json, false);
                    m_GameAllCardsList.Add(cardData);
                }
                return true;
            }
            return false;
        }

        // 游戏卡片纠正，配置表中新加的游戏卡片，将里面+
        void CardsCorrectionIntegrity()
        {
            // Brings the card list in line with the card data table.
            var cardTable = GameEntry.DataTable.GetDataTable<DRCollectCard>();
            int cardSize = cardTable.Count;
            int saveCardSize = m_GameAllCardsList.Count;
            // Skips all loading when the in-memory count already equals the table size. At startup
            // the list is empty, so any non-empty table goes on to load the saves.
            if (cardSize == saveCardSize) return;
            // The saved cards and the three player slots are loaded only on this path.
            LoadGameAllCards();
            LoadMainMenuCollectCards();
            foreach (DRCollectCard collectCard in cardTable)
            {
                // Table rows with no saved entry become new cards initialised with false, while
                // saved cards whose ids are gone from the table are kept. Table ids 1, 2, 3 with
                // saved cards 1 and 2 adds card 3.
                CollectCardData cardData = m_GameAllCardsList.Find(x => collectCard.Id == x.Id);
                if (cardData == null)
                {
                    cardData = new CollectCardData();
                    cardData.Init(collectCard.Id, false);
                    m_GameAllCardsList.Add(cardData);
                }
            }
        }

        // 保存成就
        public void SaveAchievementDone()
        {
            // Ids are stored as decimal strings and parsed back in LoadAchievementDone.
            string[] jsons = new string[m_AchievementDone.Count];
            for (int i = 0; i < m_AchievementDone.Count; i++)
            {
                jsons[i] = m_AchievementDone[i].ToString();
            }
            GameEntry.Setting.SetObject<string[]>(SaveAchievementDoneIds, jsons);
        }

        // 获取成就
        bool LoadAchievementDone()
        {
            if (!GameEntry.Setting.HasSetting(SaveAchievementDoneIds))
            {
                return false;
            }

            m_AchievementDone.Clear();
            var jsons = GameEntry.Setting.GetObject<List<string>>(SaveAchievementDoneIds);
            foreach (string json in jsons)
            {
                // int.Parse throws on a non-numeric entry, which stops the load part way through.
                m_AchievementDone.Add(int.Parse(json));
            }
            return true;
        }

        // 检查成就状态
        public void ProcedureAchievement()
        {
            // 判断是否发放了成就奖励 
            // 0.检查未保存的成就是否达成
            // 1.奖励金币
            bool changed = false;
            // Scans every achievement row. An id is recorded once its condition holds and it is
            // not already in the list, so each reward is paid at most once.
            var achievements = GameEntry.DataTable.GetDataTable<DRAchievement>();
            foreach (DRAchievement draAchievement in achievements)
            {
                if (!IsAchievementDone(draAchievement))
                {
                    continue;
                }
                // 判断是否保存过成就 如果保存过 就不再发放奖励
                if (IsAchievementSaved(draAchievement.Id))
                {
                    continue;
                }
                m_AchievementDone.Add(draAchievement.Id);
                // Only award type 1 pays coins here; other types are marked done without a payout.
                if (draAchievement.AwardType == 1)
                {
                    // 奖励金币
                    m_PlayerInfo.AddCoin(draAchievement.AwardNum);
                }
                changed = true;
            }
            if (changed)
            {
                // Written to the settings store only when something new was recorded.
                SaveAchievementDone();
            }
        }

        // 检查该成就是否保存过
        bool IsAchievementSaved(int id)
        {
            return m_AchievementDone.Contains(id);
        }

        // 检查该成就是否达成
        bool IsAchievementDone(DRAchievement data)
        {
            // Each type compares one player counter against the row's Num threshold, and unknown
            // types never complete. WinNum with Num 10 completes once WinNum reaches 10.
            switch (data.Type)
            {
                case csAchievementType.WinNum:
                    return m_PlayerInfo.WinNum >= data.Num;
                case csAchievementType.WinningStreak:
                    return m_PlayerInfo.MaxWinningStreak >= data.Num;
                case csAchievementType.AnswerNum:
                    return m_PlayerInfo.AnswerSuccessNum >= data.Num;
                case csAchievementType.CorrectStreak:
                    return m_PlayerInfo.MaxCorrectStreak >= data.Num;
                case csAchievementType.History:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.History) >= data.Num;
                case csAchievementType.Art:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.Art) >= data.Num;
                case csAchievementType.Sports:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.Sports) >= data.Num;
                case csAchievementType.Geography:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.Geography) >= data.Num;
                case csAchievementType.Science:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.Science) >= data.Num;
                case csAchievementType.Entertainment:
                    return m_PlayerInfo.GetSubjectAnswerSuccess(SubjectType.Entertainment) >= data.Num;
                case csAchievementType.PlayedGame:
                    return m_PlayerInfo.PlayedGameNum >= data.Num;
                default:
                    return false;
            }
        }

        // 保存收集头饰
        public void SaveCollectedHeadwears()
        {
            string[] jsons = new string[m_CollectedHeadwears.Count];
            for (int i = 0; i < m_CollectedHeadwears.Count; ++i)
            {
                jsons[i] = m_CollectedHeadwears[i].ToString();
            }
            GameEntry.Setting.SetObject<string[]>(AnswerSaveCollectedHeadwear, jsons);
        }

        /// <summary>
        /// Writes the tutorial step as an int. It is called on each NextGuide and in OnDestroy.
        /// </summary>
        public void SaveGuide()
        {
            GameEntry.Setting.SetInt(AnswerSaveGuide, m_GuideIndex);
        }

        // 加载收集头饰
        public bool LoadCollectedHeadwears()
        {
            if (!GameEntry.Setting.HasSetting(AnswerSaveCollectedHeadwear))
            {
                return false;
            }
            m_CollectedHeadwears.Clear();
            var jsons = GameEntry.Setting.GetObject<List<string>>(AnswerSaveCollectedHeadwear);
            foreach (string json in jsons)
            {
                // Int32.Parse throws on a non-numeric saved entry.
                m_CollectedHeadwears.Add(Int32.Parse(json));
            }
            return true;
        }

        void LoadGuide()
        {
            // Without a saved value the index keeps 0.
            if (GameEntry.Setting.HasSetting(AnswerSaveGuide))
            {
                m_GuideIndex = GameEntry.Setting.GetInt(AnswerSaveGuide);
            }
        }

        // 是否拥有某个头饰
        public bool HaveHeadwear(int headwearId)
        {
            return m_CollectedHeadwears.Contains(headwearId);
        }

        // 收集某个头饰
        public void CollectHeadwear(int headwearId)
        {
            // Only new ids are added and saved, so this path adds no duplicates.
            if (!HaveHeadwear(headwearId))
            {
                m_CollectedHeadwears.Add(headwearId);
                SaveCollectedHeadwears();
            }
        }

        public string GetHeadwearPath(int headwearId)
        {
            // Searches the catalogue built by InitAllHeadwear. An unknown id, or any id before
            // InitData, yields the fallback image path.
            foreach (HeadwearData aHeadwear in m_AllHeadwear)
            {
                if (aHeadwear.ID == headwearId)
                {
                    return aHeadwear.Path;
                }
            }
            return "MainUI/clarity.png";
        }

        private void InitAllHeadwear()
        {
            m_AllHeadwear.Clear();
            IDataTable<DRGoods> goodsTable = GameEntry.DataTable.GetDataTable<DRGoods>();
            foreach (var marketData in goodsTable)
            {
                // Goods rows of type 5 are taken as headwear, each contributing its id and icon
                // path.
                if (marketData.Type == 5)
                {
                    HeadwearData headwearData = new HeadwearData(marketData.Id, marketData.IconPath);
                    m_AllHeadwear.Add(headwearData);
                }
            }
        }

        // 通过(枚)类型 获取科目文本
        public string SubjectName(SubjectType subjectType)
        {
            // Maps each of the six subjects to a localized name; any other value, such as
            // SubjectType.Random, gives the literal "NULL".
            switch (subjectType)
            {
                case SubjectType.Geography:
                    return GameEntry.Localization.GetString("Subject.Geography");
                case SubjectType.Science:
                    return GameEntry.Localization.GetString("Subject.Science");
                case SubjectType.History:
                    return GameEntry.Localization.GetString("Subject.History");
                case SubjectType.Sports:
                    return GameEntry.Localization.GetString("Subject.Sports");
                case SubjectType.Art:
                    return GameEntry.Localization.GetString("Subject.Art");
                case SubjectType.Entertainment:
                    return GameEntry.Localization.GetString("Subject.Entertainment");
                default:
                    return "NULL";
            }
        }

        // 通过(枚)类型 获取科目文本
        public string SubjectCharacterName(SubjectType subjectType)
        {
            // Same mapping as SubjectName, but using the SubjectCharacter localization keys.
            switch (subjectType)
            {
                case SubjectType.History:
                    return GameEntry.Localization.GetString("SubjectCharacter.History");
                case SubjectType.Art:
                    return GameEntry.Localization.GetString("SubjectCharacter.Art");
                case SubjectType.Sports:
                    return GameEntry.Localization.GetString("SubjectCharacter.Sports");
                case SubjectType.Geography:
                    return GameEntry.Localization.GetString("SubjectCharacter.Geography");
                case SubjectType.Science:
                    return GameEntry.Localization.GetString("SubjectCharacter.Science");
                case SubjectType.Entertainment:
                    return GameEntry.Localization.GetString("SubjectCharacter.Entertainment");
                default:
                    return "NULL";
            }
        }

        // 通过科目名字 返回卡片图标路径
        public string SubjectCharacterPath(SubjectType subjectType)
        {
            // Returns a fixed image path per subject; unmatched values fall back to the Geography
            // image.
            switch (subjectType)
            {
                case SubjectType.Geography:
                    return "MainUI/RoleUI/Animal/0000.png";
                case SubjectType.Science:
                    return "MainUI/RoleUI/Animal/0001.png";
                case SubjectType.History:
                    return "MainUI/RoleUI/Animal/0002.png";
                case SubjectType.Sports:
                    return "MainUI/RoleUI/Animal/0003.png";
                case SubjectType.Art:
                    return "MainUI/RoleUI/Animal/0004.png";
                case SubjectType.Entertainment:
                    return "MainUI/RoleUI/Animal/0005.png";
                default:
                    return "MainUI/RoleUI/Animal/0000.png";
            }
        }

        public string GetCurrencyPath(int type)
        {
            // 货币类型 (1金币 2智慧币 3门票)
            switch (type)
            {
                // Unknown currency types fall back to the type 1 icon.
                case 1:
                    return "MainUI/icon1.png";
                case 2:
                    return "MainUI/icon2.png";
                case 3:
                    return "MainUI/icon3.png";
                default:
                    return "MainUI/icon1.png";
            }
        }

        public string GetHeadPath(int index)
        {
            // Head ids 1 to 7 map to touxiang3 through touxiang9, and anything else falls back to
            // the image for id 2.
            switch (index)
            {
                case 1:
                    return "MainUI/touxiang3.png";
                case 2:
                    return "MainUI/touxiang4.png";
                case 3:
                    return "MainUI/touxiang5.png";
                case 4:
                    return "MainUI/touxiang6.png";
                case 5:
                    return "MainUI/touxiang7.png";
                case 6:
                    return "MainUI/touxiang8.png";
                case 7:
                    return "MainUI/touxiang9.png";
                default:
                    return "MainUI/touxiang4.png";
            }
        }

        // 订阅事件
        void SubscribeRefreshEvent()
        {
            GameEntry.Event.Subscribe(RefreshItemEventArgs.EventId, OnRefreshSuccess);
        }

        // 取消事件订阅
        void UnSubscribeRefreshEvent()
        {
            GameEntry.Event.Unsubscribe(RefreshItemEventArgs.EventId, OnRefreshSuccess);
        }

        // 刷新回调
        private void OnRefreshSuccess(object sender, GameEventArgs e)
        {
            // The cast relies on this handler being subscribed only to the RefreshItemEventArgs
            // event id.
            RefreshItemEventArgs ne = (RefreshItemEventArgs)e;
            if (null != OnRefreshCallBack)
            {
                // Only the event's user data is passed on; with no callback set, the event is
                // dropped.
                OnRefreshCallBack(ne.UserData);
            }
        }

        // fire事件
        public void FireRefreshEvent(object sender, object userData)
        {
            // Event args come from the reference pool and are filled with the user data; the
            // sender is passed through unchanged.
            GameEntry.Event.Fire(sender, ReferencePool.Acquire<RefreshItemEventArgs>().Fill(userData));
        }
        #region 属性访问 CurRoom

        public PlayerInfo PlayerInfo { get { return m_PlayerInfo; } }

        public RoomData CurRoom
        {
            get
            {
                return m_CurRoom;
            }
            set
            {
                m_CurRoom = value;
            }
        }

        /// <summary>
        /// Returns the live list, so a caller that changes it changes what Update drives and what
        /// gets saved.
        /// </summary>
        public List<RoomData> RoomList { get { return m_RoomList; } }

        public CollectCardData[] CollectCardArray { get { return m_CollectCardArray; } }
        public List<CollectCardData> GameAllCardsList { get { return m_GameAllCardsList; } }

        #endregion 属性访问 CurRoom


        #region 限时通关

        public void FreeAddPlayerLife()
        {
            // LifeTime holds the DateTime ticks at which regeneration is counted from; -1 stops
            // regeneration and clears any timer.
            if (m_PlayerInfo.LifeTime == -1)
            {
                // 生命值已满 or 数据异常
                ResetPlayerFreeLife();
                return;
            }
            if (m_PlayerInfo.Life >= PlayerInfo.MaxFreeLife)
            {
                // 生命值已达最大
                ResetPlayerFreeLife();
                return;
            }

            // Time elapsed since LifeTime, built from DateTime ticks.
            TimeSpan timeSpan = new TimeSpan(DateTime.Now.Ticks - m_PlayerInfo.LifeTime);
            // Fills lives at once when a day or more has passed, or when the elapsed seconds plus
            // 1800 per life already held reach the time for MaxFreeLife lives.
            if (timeSpan.Days > 0 || timeSpan.TotalSeconds + m_PlayerInfo.Life * GlobalData.FreeGenerateLifeUseSeconds >= GlobalData.FreeGenerateLifeUseSeconds * PlayerInfo.MaxFreeLife)
            {
                // 相差1天 or lifeTime + lifeCount*1800 >= 1800*3
                m_PlayerInfo.AddLife(PlayerInfo.MaxFreeLife - m_PlayerInfo.Life);
                ResetPlayerFreeLife();
                return;
            }

            // Credits whole periods already elapsed. With Life 1 and 2000 s elapsed, 2000 + 1800 >
            // 1800 gives addLife 1, LifeTime moves 1800 s forward, Life becomes 2, and 200 s
            // remain.
            if (timeSpan.TotalSeconds + m_PlayerInfo.Life * GlobalData.FreeGenerateLifeUseSeconds > GlobalData.FreeGenerateLifeUseSeconds)
            {
                int addLife = (int)(timeSpan.TotalSeconds / GlobalData.FreeGenerateLifeUseSeconds);
                // LifeTime advances only by the whole periods credited, so the unfinished part of
                // the current period still counts toward the next life.
                m_PlayerInfo.LifeTime += addLife * GlobalData.FreeGenerateLifeUseSeconds * TimeSpan.TicksPerSecond;
                m_PlayerInfo.AddLife(addLife);
                timeSpan = TimeSpan.FromSeconds(timeSpan.TotalSeconds % GlobalData.FreeGenerateLifeUseSeconds);
            }

            // Remaining wait is one period minus the leftover, so 200 s of leftover gives a 1600 s
            // timer.
            timeSpan = new TimeSpan(TimeSpan.FromSeconds(GlobalData.FreeGenerateLifeUseSeconds).Ticks - timeSpan.Ticks);

            m_FreeAddingLife = true;
            // The callback adds one life, restarts the clock at now, saves, and calls this method
            // again. That call either stops at full lives or starts the next full 1800 s period.
            m_TimerUtil = new TimerUtility((float)timeSpan.TotalSeconds, false)
            {
                tick = () =>
                {
                    m_PlayerInfo.AddLife(1);
                    // 确保保存数据是正确的
                    m_PlayerInfo.LifeTime = DateTime.Now.Ticks;
                    m_PlayerInfo.SaveData();
                    m_FreeAddingLife = false;

                    // 递归调用
                    FreeAddPlayerLife();
                }
            };
            m_TimerUtil.Start();
        }

        /// <summary>
        /// Used whenever no further life is due.
        /// </summary>
        void ResetPlayerFreeLife()
        {
            m_PlayerInfo.LifeTime = -1;
            m_TimerUtil = null;
            m_FreeAddingLife = false;
        }

        // 返回倒计时（秒）
        public int GetCountdown()
        {
            if (m_TimerUtil != null)
            {
                // Truncates the timer's current value to whole seconds.
                return (int)m_TimerUtil.GetCurTime();
            }
            return 0;
        }

        #endregion

        #region 指导

        // 指导进入下一步 或完成指导
        public void NextGuide()
        {
            // Stops counting once done, so through this method the stored index never goes above
            // 4.
            if (IsGuideDone()) return;
            m_GuideIndex++;
            SaveGuide();
        }

        public bool IsGuideDone()
        {
            // 0.能成功返回主菜单 即完成首次对局。
            // 1.存档记录该步骤已完成
            return m_GuideIndex > 3;
        }

        #endregion

        #region GamePropertyAccess

        public bool FreeAddingLife { get { return m_FreeAddingLife; } }
        public int GuideIndex { get { return m_GuideIndex; } }

        #endregion
    }
}
