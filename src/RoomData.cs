/*
 * Holds the state of one quiz match room: mode, language, opponent, room states, per-subject
 * collection arrays for both sides, answer counters, star counts, an AI opponent, and a timer
 * whose tick closes the room. OpenRoom is the usual entry point. It builds the room with the
 * mode's maximum time, loads that language's question rows, attaches the opponent and AI, moves
 * the room to UnderWay and stamps the creation second. UpdateRoom has to run every frame to
 * advance the timer and, while the room is in WaitingCompetr, the AI. ToJson and FromDict
 * round-trip the state through MiniJson, and FromDict recomputes the remaining time from the
 * stored creation second. The settle methods compare collections and correct-answer counts and
 * record a win, loss or draw on GameEntry.GM.PlayerInfo.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyGame
{
    public class RoomData {
        //房间数据，房间模式（快速对战/挑战赛）
        private GameModeType m_GameModeType;
        //房间数据，房间语言（中文-英文-西班牙文）
        private LanguageType m_GameLanguageType;
        //房间数据，房间对手身份类型（玩家/AI/好友）
        private OpponentType m_GameOpponentType;
        //房间数据，上次房间状态（等待中，进行中，已关闭）
        private RoomStateType m_LastRoomState;
        //房间数据，当前房间状态（等待中，进行中，已关闭）
        private RoomStateType m_CurRoomState;
        //房间数据，对手玩家ID
        private int m_OpponentPlayerID;
        //房间数据，挑战者坐下为对手的信息
        private PlayerInfo m_OpponentPlayer;
        //房间数据，房间ID
        private int m_RoomID;
        //房间数据，创建房间时间
        private long m_CreateRoomTime;
        //房间数据，是否开启再战机会
        private bool m_FaildNeedLookADV;
        //房间数据，我的成绩收入,就是经典战获得的勋章
        private int[] m_PlayerCollect;
        //房间数据，对手的成绩收入,就是经典战获得的勋章
        private int[] m_OpponentCollect;
        //房间数据，对战回合数，所有的题目回合
        private int m_Round;

        /// <summary>
        /// Created by SetOpponentPlayer or restored by FromDict; it is updated only while the room
        /// is in WaitingCompetr and told to act when that state is entered.
        /// </summary>
        private PlayerAI m_playerAI;
        /// <summary>
        /// 记录每个主题的题目作战结果 key主题类型 value答案
        /// </summary>
        private Dictionary<SubjectType, int> m_SubjectAnswerSuccess;
        /// <summary>
        /// Per-subject count of wrong answers, holding the same six keys as the success dictionary.
        /// </summary>
        private Dictionary<SubjectType, int> m_SubjectAnswerFail;

        //经典模式，回答正确进度条收获的星星数
        private int m_ClassicModePlayerScore;
        /// <summary>
        /// Opponent counterpart of the player's classic-mode score; it is reset and saved together
        /// with it.
        /// </summary>
        private int m_ClassicModeOpponentScore;
        //经典模式获得的勋章数量
        private int m_ClassicModeCurStarNum;
        /// <summary>
        /// Holds the star count from before the latest AddStarNum, so callers can compare old and
        /// new values.
        /// </summary>
        private int m_ClassicModeLastStarNum;

        //挑战赛模式，房间数据，答题成功者选择可窃取对手一枚奖牌，选择选项（窃取，不窃取）
        private GameSelectCharacterType m_GameSelectCharacterType;
        //挑战赛，连续三次挑战成功，这个玩家就胜利了。
        //经典模式挑战赛模式，（连续3次或合计5次）答对3次获得4星
        private bool m_ClassicModeIsCollectThree;

        //挑战模式相关数据
        //回答题目时间总和
        private int m_AnswerTotalTime;
        //回答题目成功总数
        private int m_AnswerSuccessCount;
        //回答题目失败总数
        private int m_AnswerFailedCount;

        //对手回答题目成功总数
        private int m_OpponentAnswerSuccessCount;
        //回答题目失败总数
        private int m_OpponentAnswerFailedCount;

        //挑战模式，选择挑战的难度，0简单，1困难
        private int m_DuelDifficultyChoice;

        /// <summary>
        /// 当前房间语言转成的DataRow
        /// </summary>
        private DRQuestionQueue[] m_DRQuestionQueue;

        /// <summary>
        /// 存储临时得题目主题的题目
        /// </summary>
        private List<DRQuestionQueue> m_SubjectQuestionsTemp;

        /// <summary>
        /// 记录房间最大时间
        /// </summary>
        private TimerUtility m_TimerUtility;



        /// <summary>
        /// Starts the timer immediately with the given number of seconds, so the room begins
        /// counting down at construction, before the mode, language and opponent are set.
        /// </summary>
        public RoomData(int roomID, float time) {
            
            //挑战模式
            m_OpponentPlayerID = -1;
            m_FaildNeedLookADV = true;

            // Six slots, one per subject, indexed by (int)SubjectType; 1 means collected and 0
            // means not collected.
            m_PlayerCollect = new int[6] { 0, 0, 0, 0, 0, 0 };
            m_OpponentCollect = new int[6] { 0, 0, 0, 0, 0, 0 };
            m_SubjectAnswerSuccess = new Dictionary<SubjectType, int>() {
                { SubjectType.Geography, 0 },
                { SubjectType.Science, 0 },
                { SubjectType.History, 0 },
                { SubjectType.Sports, 0 },
                { SubjectType.Art, 0 },
                { SubjectType.Entertainment, 0 }
            };
            m_SubjectAnswerFail = new Dictionary<SubjectType, int>() {
                { SubjectType.Geography, 0 },
                { SubjectType.Science, 0 },
                { SubjectType.History, 0 },
                { SubjectType.Sports, 0 },
                { SubjectType.Art, 0 },
                { SubjectType.Entertainment, 0 }
            };

            m_GameSelectCharacterType = GameSelectCharacterType.ChooseCharacter;

            m_SubjectQuestionsTemp = new List<DRQuestionQueue>();
            m_RoomID = roomID;
            m_TimerUtility = new TimerUtility(time, false);
            // When the timer fires tick, the room is closed and a refresh event is raised with the
            // room as both sender and data.
            m_TimerUtility.tick = () => {
                SetRoomState(RoomStateType.CloseRoom);
                GameEntry.GM.FireRefreshEvent(this, this);
            };
            m_TimerUtility.Start();

            // Stays 0 until SetCreateRoomTime stamps the real creation second.
            m_CreateRoomTime = 0;

            m_ClassicModePlayerScore = 0;
            m_ClassicModeOpponentScore = 0;            
            m_ClassicModeCurStarNum = 0;
            m_ClassicModeLastStarNum = 0;
            m_Round = 0;
            //重置
            m_AnswerTotalTime = 0;
            m_AnswerSuccessCount = 0;
            m_AnswerFailedCount = 0;
            m_GameSelectCharacterType = GameSelectCharacterType.None;
            m_playerAI = null;
        }

        /// <summary>
        /// 每帧驱动开始计算和判断
        /// </summary>
        public void UpdateRoom() {
            // Uses the frame's deltaTime, so the countdown runs in game time.
            if (m_TimerUtility != null) {
                m_TimerUtility.Update(Time.deltaTime);
            }

            if (m_CurRoomState == RoomStateType.WaitingCompetr && m_playerAI != null) {
                m_playerAI.Update();
            }
        }

        /// <summary>
        /// Clears both collections, the round count, the per-subject tallies, classic scores and
        /// stars, the three-collected flag and all four answer counters. Room states, the timer,
        /// the total answer time and the difficulty choice are kept.
        /// </summary>
        public void ResetScore() {
            //重置
            for (int i = 0; i < m_PlayerCollect.Length; i++) {
                m_PlayerCollect[i] = 0;
            }
            for (int i = 0; i < m_OpponentCollect.Length; i++) {
                m_OpponentCollect[i] = 0;
            }
            m_Round = 0;
            m_SubjectAnswerSuccess[SubjectType.Geography] = 0;
            m_SubjectAnswerSuccess[SubjectType.Science] = 0;
            m_SubjectAnswerSuccess[SubjectType.History] = 0;
            m_SubjectAnswerSuccess[SubjectType.Sports] = 0;
            m_SubjectAnswerSuccess[SubjectType.Art] = 0;
            m_SubjectAnswerSuccess[SubjectType.Entertainment] = 0;

            m_SubjectAnswerFail[SubjectType.Geography] = 0;
            m_SubjectAnswerFail[SubjectType.Science] = 0;
            m_SubjectAnswerFail[SubjectType.History] = 0;
            m_SubjectAnswerFail[SubjectType.Sports] = 0;
            m_SubjectAnswerFail[SubjectType.Art] = 0;
            m_SubjectAnswerFail[SubjectType.Entertainment] = 0;

            m_ClassicModePlayerScore = 0;
            m_ClassicModeOpponentScore = 0;
            m_ClassicModeCurStarNum = 0;
            m_ClassicModeLastStarNum = 0;
            m_ClassicModeIsCollectThree = false;

            //挑战模式
            m_AnswerSuccessCount = 0;
            m_AnswerFailedCount = 0;
            m_OpponentAnswerSuccessCount = 0;
            m_OpponentAnswerFailedCount = 0;
        }

        /// <summary>
        /// 设置房间状态
        /// </summary>
        public void SetRoomState(RoomStateType nextState) {
            // The previous state is kept so LastRoomState can report where the room came from.
            m_LastRoomState = m_CurRoomState;
            m_CurRoomState = nextState;

            // Every state change counts as a round, including the close from the timer or
            // FromDict. The UnderWay set by OpenRoom therefore makes Round 1 right after opening,
            // which PlayerHasCollectThree relies on.
            AddRound();

            // Entering WaitingCompetr restores the second-chance flag to true and lets an existing
            // AI take its turn.
            if (nextState == RoomStateType.WaitingCompetr) {
                //重置再战机会
                m_FaildNeedLookADV = true;


                if (m_playerAI != null) {
                    m_playerAI.DoMyTurn();
                }
            }
        }

        public void SetGameMode(GameModeType modeType) {
            m_GameModeType = modeType;
        }

        /// <summary>
        /// The opponent ID is updated only for a non-null player; otherwise it keeps its previous
        /// value, which is -1 from the constructor.
        /// </summary>
        public void SetOpponentPlayer(OpponentType opponentType, PlayerInfo playerInfo) {
            m_GameOpponentType = opponentType;
            m_OpponentPlayer = playerInfo;
            if (playerInfo != null) {
                m_OpponentPlayerID = playerInfo.PlayerID;
            }

            // An AI is always built here, whatever the opponent type and even for a null player,
            // and it replaces any earlier AI.
            m_playerAI = new PlayerAI();
            m_playerAI.Init(m_OpponentPlayer, this);
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="language"></param>
        public void SetLanguageQues(LanguageType language) {
            m_GameLanguageType = language;
            //题库
            IDataTable<DRQuestionQueue> dtQuestionQueue = GameEntry.DataTable.GetDataTable<DRQuestionQueue>();
            // Keeps only the rows whose Language matches the enum's integer value; RandomQuestion
            // draws from this array.
            m_DRQuestionQueue = dtQuestionQueue.GetAllDataRows(dr => dr.Language == (int)language);
        }

        /// <summary>
        /// 设置创建房间时间
        /// </summary>
        public void SetCreateRoomTime() {
            // Whole seconds since the DateTime epoch, plus one. For example, 103,000,000 ticks
            // give 10 seconds, so 11 is stored. FromDict uses the same formula, so the extra
            // second cancels out when elapsed time is computed.
            m_CreateRoomTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + 1;//加一后向上取整
        }

        /// <summary>
        /// 看视频后，开启再战机会
        /// </summary>
        public void LookSecondChanceADV() {
            // The flag becomes true again the next time the room enters WaitingCompetr.
            m_FaildNeedLookADV = false;
        }

        public string ToJson() {
            // Nested opponent and AI data are stored as JSON strings, or as an empty string when
            // absent. The per-subject tallies and the opponent's wrong-answer count are not
            // written, so FromDict leaves them at their current values.
            Dictionary<string, object> dict = new Dictionary<string, object>() {
                {"GameModeType",m_GameModeType },
                {"GameLanguageType",m_GameLanguageType },
                {"GameOpponentType",m_GameOpponentType },
                {"LastRoomState",m_LastRoomState },
                {"CurRoomState",m_CurRoomState },
                {"GameSelectCharacterType",m_GameSelectCharacterType},
                {"OpponentPlayerID",m_OpponentPlayerID },
                {"OpponentPlayer",m_OpponentPlayer==null?string.Empty:m_OpponentPlayer.ToJson()},
                {"RoomID",m_RoomID },
                {"CreateRoomTime",m_CreateRoomTime},
                {"FaildNeedLookADV",m_FaildNeedLookADV },
                {"PlayerCollect",m_PlayerCollect },
                {"OpponentCollect",m_OpponentCollect },
                {"ClassicModePlayerScore",m_ClassicModePlayerScore },
                {"ClassicModeOpponentScore",m_ClassicModeOpponentScore },
                {"ClassicModeCurStarNum",m_ClassicModeCurStarNum },
                {"ClassicModeLastStarNum",m_ClassicModeLastStarNum },
                {"Round",m_Round },
                {"ClassicModeIsCollectThree",m_ClassicModeIsCollectThree },
                {"AnswerTotalTime",m_AnswerTotalTime },
                {"AnswerSuccessCount",m_AnswerSuccessCount },
                {"AnswerFailedCount",m_AnswerFailedCount },
                {"OpponentAnswerSuccessCount",m_OpponentAnswerSuccessCount},
                {"DuelDifficultyChoice",m_DuelDifficultyChoice },
                {"PlayAI",m_playerAI==null?string.Empty:m_playerAI.ToJson()}
            };
            return MiniJson.Serialize(dict);
        }

        public void FromDict(string json) {
            // An empty string leaves the room unchanged, including its timer.
            if (json.Equals(string.Empty)) {
                return;
            }
            Dictionary<string, object> dict = (Dictionary<string, object>)MiniJson.Deserialize(json);
            // Enum.Parse accepts either an enum name or a numeric string, so each enum field is
            // read back from its text form.
            m_GameModeType = (GameModeType)Enum.Parse(typeof(GameModeType), dict["GameModeType"].ToString());
            m_GameLanguageType = (LanguageType)Enum.Parse(typeof(LanguageType), dict["GameLanguageType"].ToString());
            m_GameOpponentType = (OpponentType)Enum.Parse(typeof(OpponentType), dict["GameOpponentType"].ToString());
            m_LastRoomState = (RoomStateType)Enum.Parse(typeof(RoomStateType), dict["LastRoomState"].ToString());
            m_CurRoomState = (RoomStateType)Enum.Parse(typeof(RoomStateType), dict["CurRoomState"].ToString());
            m_GameSelectCharacterType = (GameSelectCharacterType)Enum.Parse(typeof(GameSelectCharacterType), dict["GameSelectCharacterType"].ToString());
            m_OpponentPlayerID = Convert.ToInt32(dict["OpponentPlayerID"]);
            if (!Convert.ToString(dict["OpponentPlayer"]).Equals(string.Empty)) {
                // A new opponent is built only when non-empty opponent data was saved; otherwise
                // the current one is kept.
                m_OpponentPlayer = new PlayerInfo(m_OpponentPlayerID);
                m_OpponentPlayer.FromDict(Convert.ToString(dict["OpponentPlayer"]));
            }
            m_RoomID = Convert.ToInt32(dict["RoomID"]);
            m_CreateRoomTime = Convert.ToInt64(dict["CreateRoomTime"]);
            m_FaildNeedLookADV = Convert.ToBoolean(dict["FaildNeedLookADV"]);

            // Copies into the existing six-slot arrays element by element, so any slot past the
            // list's count keeps its value.
            List<object> playerCollect = dict["PlayerCollect"] as List<object>;
            for (int i = 0; i < playerCollect.Count; i++) {
                m_PlayerCollect[i] = Convert.ToInt32(playerCollect[i]);
            }

            List<object> opponentCollect = dict["OpponentCollect"] as List<object>;
            for (int i = 0; i < opponentCollect.Count; i++) {
                m_OpponentCollect[i] = Convert.ToInt32(opponentCollect[i]);
            }

            m_ClassicModePlayerScore = Convert.ToInt32(dict["ClassicModePlayerScore"]);
            m_ClassicModeOpponentScore = Convert.ToInt32(dict["ClassicModeOpponentScore"]);
            m_ClassicModeCurStarNum = Convert.ToInt32(dict["ClassicModeCurStarNum"]);
            m_ClassicModeLastStarNum = Convert.ToInt32(dict["ClassicModeLastStarNum"]);
            m_Round = Convert.ToInt32(dict["Round"]);
            m_ClassicModeIsCollectThree = Convert.ToBoolean(dict["ClassicModeIsCollectThree"]);

            m_AnswerTotalTime = Convert.ToInt32(dict["AnswerTotalTime"]);
            m_AnswerSuccessCount = Convert.ToInt32(dict["AnswerSuccessCount"]);
            m_AnswerFailedCount = Convert.ToInt32(dict["AnswerFailedCount"]);
            m_OpponentAnswerSuccessCount = Convert.ToInt32(dict["OpponentAnswerSuccessCount"]);
            m_DuelDifficultyChoice = Convert.ToInt32(dict["DuelDifficultyChoice"]);

            // Rebuilds the question rows for the restored language, because the rows themselves
            // are not saved.
            SetLanguageQues(m_GameLanguageType);

            long curTick = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + 1;//加一后向上取整
            // Seconds elapsed since creation, for example 1300 − 1000 = 300.
            int pastTime = (int)(curTick - m_CreateRoomTime);//计算房间过去的时间

            // With a maximum of 600, 600 − 300 = 300 seconds remain. Classic rooms use the normal
            // maximum and all other modes use the challenge maximum, the same choice OpenRoom
            // makes.
            int reuseTime = (m_GameModeType == GameModeType.ClassicMode ? GlobalData.NormalRoomActivityMaxTime : GlobalData.ChallengeRoomActivityMaxTime) - pastTime;//计算房间重用时间

            if (reuseTime > 0) {
                m_TimerUtility.SetCurTime(reuseTime);
            }
            else {
                // An expired room stops its timer and closes at once. The close also adds one
                // round on top of the restored count.
                m_TimerUtility.Stop();
                SetRoomState(RoomStateType.CloseRoom);
            }

            // The AI is restored after the opponent so that Init receives the restored player. If
            // no AI data was saved, the current AI stays.
            if (!Convert.ToString(dict["PlayAI"]).Equals(string.Empty)) {
                m_playerAI = new PlayerAI();
                m_playerAI.Init(m_OpponentPlayer, this);
                m_playerAI.FromDict(Convert.ToString(dict["PlayAI"]));
            }
        }

        /// <summary>
        /// 增加经典模式勋章数
        /// </summary>
        public void AddStarNum() {
            // For example, Cur 2 becomes Last 2 and Cur 3.
            m_ClassicModeLastStarNum = m_ClassicModeCurStarNum;
            m_ClassicModeCurStarNum++;
        }

        public void ClearStarNum() {
            m_ClassicModeLastStarNum = 0;
            m_ClassicModeCurStarNum = 0;
        }

        /// <summary>
        /// 选择这局是否回答正确
        /// </summary>
        public void SelectSubjectCollect(SubjectType subjectType, bool isTrue) {
            // False writes 0, so a subject already collected becomes uncollected again.
            m_PlayerCollect[(int)subjectType] = isTrue ? 1 : 0;
        }

        public void AddRound() {
            m_Round++;
        }

        private bool PlayerIsAllCollect() {
            for (int i = 0; i < m_PlayerCollect.Length; i++) {
                if (m_PlayerCollect[i] == 0) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 当前模式是否结束
        /// </summary>
        /// <returns></returns>
        public bool ClassicModeIsEnd() {
            //是否收集完
            //判断收治题目到达上限
            if (PlayerIsAllCollect() || Round > GlobalData.MaxClassicRound) {
                //是
                return true;
            }
            else {
                //不是
                return false;
            }
        }

        /// <summary>
        /// 玩家当前收集的题目主题数量
        /// </summary>
        /// <returns></returns>
        public int PlayerCollectNum() {
            // Counts only slots equal to 1. The all-collected checks instead look for any slot
            // equal to 0, so other stored values count there but not here.
            int collectNum = 0;
            for (int i = 0; i < m_PlayerCollect.Length; i++) {
                if (m_PlayerCollect[i] == 1) {
                    collectNum++;
                }
            }
            return collectNum;
        }

        /// <summary>
        /// 对手当前收集的题目主题数量
        /// </summary>
        /// <returns></returns>
        public int OpponentCollectNum() {
            int collectNum = 0;
            for (int i = 0; i < m_OpponentCollect.Length; i++) {
                if (m_OpponentCollect[i] == 1) {
                    collectNum++;
                }
            }
            return collectNum;
        }

        /// <summary>
        /// 对手是否将题目主题收集完
        /// </summary>
        /// <returns></returns>
        public bool OpponentIsAllCollect() {
            for (int i = 0; i < m_OpponentCollect.Length; i++) {
                if (m_OpponentCollect[i] == 0) {
                    return false;
                }
            }
            return true;
        }

        public void ClassicModeSettle() {
            // Ranks by collected subjects first, then by correct answers, then records a draw. For
            // example, 3 vs 3 collected with 7 vs 5 correct answers is a win.
            int playerCollectNum = PlayerCollectNum();
            int opponentCollectNum = OpponentCollectNum();

            if (playerCollectNum > opponentCollectNum) {
                GameEntry.GM.PlayerInfo.Win();
            }
            else if (playerCollectNum < opponentCollectNum) {
                GameEntry.GM.PlayerInfo.Lose();
            }
            else {
                //经典模式获得的勋章相同
                //比较正确题数
                if (m_AnswerSuccessCount > m_OpponentAnswerSuccessCount) {
                    GameEntry.GM.PlayerInfo.Win();
                }
                else if (m_AnswerSuccessCount < m_OpponentAnswerSuccessCount) {
                    GameEntry.GM.PlayerInfo.Lose();
                }
                else {
                    GameEntry.GM.PlayerInfo.Draw();
                }
            }
        }

        public void ChallengeModeSettle() {
            // Only correct-answer counts decide the result, and the coin reward is added only on a
            // win.
            if (m_AnswerSuccessCount > m_OpponentAnswerSuccessCount) {
                GameEntry.GM.PlayerInfo.Win();
                //获得对战胜利的金币奖励
                GameEntry.GM.PlayerInfo.AddCoin(GlobalData.ChallengeRewardCoin);
            }
            else if (m_AnswerSuccessCount < m_OpponentAnswerSuccessCount) {
                GameEntry.GM.PlayerInfo.Lose();
            }
            else {
                GameEntry.GM.PlayerInfo.Draw();
            }
        }

        public ChallengeResultType GetChallengeModeResult() {
            // Uses the same comparison as ChallengeModeSettle but returns the result without
            // changing player data.
            if (m_AnswerSuccessCount > m_OpponentAnswerSuccessCount) {
                return ChallengeResultType.Win;
            }
            else if (m_AnswerSuccessCount < m_OpponentAnswerSuccessCount) {
                return ChallengeResultType.Lose;
            }
            else {
                return ChallengeResultType.Draw;
            }
        }

        public void SelectOrSteal(GameSelectCharacterType gameSelectCharacterType) {
            m_GameSelectCharacterType = gameSelectCharacterType;
        }

        public void PlayerHasCollectThree(GameFrameworkAction success, GameFrameworkAction failed) {
            // The success callback runs only when exactly three subjects are collected while Round
            // is 1 and the flag is still unset. The flag is set after the callback, so success
            // fires once until ResetScore clears it; every other case runs the failure callback.
            int collectNum = 0;
            for (int i = 0; i < m_PlayerCollect.Length; i++) {
                if (m_PlayerCollect[i] == 1) {
                    collectNum++;
                }
            }

            if ((collectNum == 3) && m_Round == 1 && !m_ClassicModeIsCollectThree) {
                if (success != null) {
                    success();
                }
                m_ClassicModeIsCollectThree = true;
            }
            else {
                if (failed != null) {
                    failed();
                }
            }
        }

        /// <summary>
        /// 添加总时间
        /// </summary>
        /// <param name="time">答题所用时间</param>
        public void AddTotalTime(int time, bool isCorrect) {
            // Besides adding the time, this also counts the answer as correct or wrong.
            m_AnswerTotalTime += time;
            AddAnswerCorrect(isCorrect);
        }

        public void AddAnswerCorrect(bool isCorrect) {
            if (isCorrect) {
                m_AnswerSuccessCount++;
            }
            else {
                m_AnswerFailedCount++;
            }
        }

        public void AddOpponentAnswerCorrect(bool isCorrect) {
            if (isCorrect) {
                m_OpponentAnswerSuccessCount++;
            }
            else {
                m_OpponentAnswerFailedCount++;
            }
        }

        public void SetPlayerAnswerCorrect(int index, int state) {
            // The index must be within the six slots, and the state is stored as given.
            m_PlayerCollect[index] = state;
        }

        public void SetOpponentAnswerCorrect(int index, int state) {
            // Same as the player's version, but for the opponent's slots.
            m_OpponentCollect[index] = state;
        }

        public void SetDuelDifficultyChoice(int value) {
            m_DuelDifficultyChoice = value;
        }

        /// <summary>
        /// 根据主题随机选择问题
        /// </summary>
        /// <param name="subjectType"></param>
        public DRQuestionQueue RandomQuestion(SubjectType subjectType) {
            // An empty row array, meaning no question exists in this language, logs a warning and
            // returns null.
            if (m_DRQuestionQueue.Length > 0) {
                m_SubjectQuestionsTemp.Clear();
                // All of the language's rows are copied into the reused list, then filtered by the
                // subject's integer type.
                m_SubjectQuestionsTemp.AddRange(m_DRQuestionQueue);
                List<DRQuestionQueue> subjectQuestions = m_SubjectQuestionsTemp.FindAll(x => {
                    return x.Type == (int)subjectType;
                });

                // The upper bound is exclusive, so index stays within subjectQuestions.
                int index = GameFramework.Utility.Random.GetRandom(0, subjectQuestions.Count);
                // Returns null when the language has no question for this subject.
                return subjectQuestions.Count > 0 ? subjectQuestions[index] : null;
            }
            Log.Warning("根据语言找题库出错！！！");
            return null;
        }

        /// <summary>
		/// 工厂方法，开一个房间
		/// </summary>
		public static RoomData OpenRoom(int roomID, GameModeType modeType, LanguageType language, OpponentType opponentType, PlayerInfo opponent = null) {

            // The same mode choice as in FromDict decides the room's timer length.
            float roomMaxActivityTime = (modeType == GameModeType.ClassicMode ? GlobalData.NormalRoomActivityMaxTime : GlobalData.ChallengeRoomActivityMaxTime);
            RoomData roomData = new RoomData(roomID, roomMaxActivityTime);
            roomData.SetGameMode(modeType);
            roomData.SetLanguageQues(language);
            roomData.SetOpponentPlayer(opponentType, opponent);
            // The move to UnderWay raises Round from 0 to 1.
            roomData.SetRoomState(RoomStateType.UnderWay);
            // The creation second is stamped last, after setup, and FromDict later measures
            // elapsed time from it.
            roomData.SetCreateRoomTime();
            return roomData;
        }

        /// <summary>
        /// 打印房间数据
        /// </summary>
        public override string ToString() {
            // Uses the public properties, so it reflects the current room state.
            return string.Format("房间ID[{0}]，上次状态[{1}]，当前状态[{2}]，模式[{3}]，语言[{4}]，对手[{5}]", RoomID, LastRoomState, CurRoomState, GameMode, GameLanguage, GameOpponent);
        }

        /// <summary>
        /// 返回房间数据: 房间ID
        /// </summary>
        public int RoomID {
            get {
                return m_RoomID;
            }
        }

        /// <summary>
        /// 房间数据，返回房间模式
        /// </summary>
        public GameModeType GameMode {
            get {
                return m_GameModeType;
            }
        }

        /// <summary>
        /// 房间数据，返回房间语言
        /// </summary>
        public LanguageType GameLanguage {
            get {
                return m_GameLanguageType;
            }
        }

        /// <summary>
        /// 房间数据，返回房间对手身份类型（玩家/AI/好友）
        /// </summary>
        public OpponentType GameOpponent {
            get {
                return m_GameOpponentType;
            }
        }

        /// <summary>
        /// 房间数据，返回上次房间状态
        /// </summary>
        public RoomStateType LastRoomState {
            get {
                return m_LastRoomState;
            }
        }

        /// <summary>
        /// 房间数据，返回当前房间状态
        /// </summary>
        public RoomStateType CurRoomState {
            get {
                return m_CurRoomState;
            }
        }

        /// <summary>
        /// 房间数据，当前窃取选择
        /// </summary>
        public GameSelectCharacterType GameSelectCharacterType {
            get {
                return m_GameSelectCharacterType;
            }
        }

        /// <summary>
        /// 返回坐下的对手
        /// </summary>
        public PlayerInfo OpponentPlayer {
            get {
                return m_OpponentPlayer;
            }
        }

        /// <summary>
        /// Exposes the room's own timer, so calls on it change the room's countdown.
        /// </summary>
        public TimerUtility Timer {
            get {
                return m_TimerUtility;
            }
        }

        //经典模式
        public int CurStarNum {
            get {
                return m_ClassicModeCurStarNum;
            }
        }

        public int LastStarNum {
            get {
                return m_ClassicModeLastStarNum;
            }
        }

        //玩家收集的题库
        public int[] PlayerCollect {
            get {
                // Returns the live array, so writes by callers change the room's collection.
                return m_PlayerCollect;
            }
        }

        //挑战对手的成绩
        public int[] OpponentCollect {
            get {
                // Also returns the live array rather than a copy.
                return m_OpponentCollect;
            }
        }

        /// <summary>
        /// Incremented by every state change as well as by direct AddRound calls.
        /// </summary>
        public int Round {
            get {
                return m_Round;
            }
        }

        //回答题目总时间
        public int AnswerTotalTime {
            get {
                return m_AnswerTotalTime;
            }
        }

        public int AnswerSuccessCount {
            get {
                return m_AnswerSuccessCount;
            }
        }

        public int AnswerFailedCount {
            get {
                return m_AnswerFailedCount;
            }
        }

        public int AnswerOpponentSuccessCount {
            get {
                return m_OpponentAnswerSuccessCount;
            }
        }

        /// <summary>
        /// 是否开启再战
        /// </summary>
        public bool FaildNeedLookADV {
            get {
                return m_FaildNeedLookADV;
            }
        }

        /// <summary>
        /// 选中的挑战模式的难度
        /// </summary>
        public int DuelDifficultyChoice {
            get {
                return m_DuelDifficultyChoice;
            }
        }

        public int GetSubjectAnswerSuccess(SubjectType type) {
            // Throws KeyNotFoundException for a subject outside the six keys set in the
            // constructor.
            return m_SubjectAnswerSuccess[type];
        }

        public int GetSubjectAnswerFail(SubjectType type) {
            return m_SubjectAnswerFail[type];
        }

        /// <summary>
        /// 记录玩家作战情况，为了生成玩家知识树用到的
        /// </summary>
        /// <param name="subjectType"></param>
        /// <param name="isSuccess"></param>
        public void AddPerformanceBySubject(SubjectType subjectType, bool isSuccess) {
            // Subjects outside the six keys are ignored instead of being added.
            if (isSuccess) {
                if (m_SubjectAnswerSuccess.ContainsKey(subjectType)) {
                    m_SubjectAnswerSuccess[subjectType]++;
                }
            }
            else if (m_SubjectAnswerFail.ContainsKey(subjectType)) {
                m_SubjectAnswerFail[subjectType]++;
            }
        }
    }
}
