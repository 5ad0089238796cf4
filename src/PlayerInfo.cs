/*
 * Keeps one player's profile: answer counts per subject and in total, coin and dimand balances,
 * item counts, lives, experience and level, match results and streaks, and score. It persists the
 * profile as JSON through GameEntry.Setting. Most mutators change a field and then call SaveData,
 * which serializes the whole profile with ToJson under SaveKeyPrefix plus the player ID. LoadData
 * reads that key back, and FromDict overwrites the fields with it. The static NextPlayerId counter
 * is shared by all instances and hands out IDs in two of the constructors. Because the save key
 * depends on m_PlayerID, the ID must be set before LoadData or SaveData is called.
 */
namespace MyGame
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using GameFramework;
    using UnityEngine;

    public class PlayerInfo
    {
        /// <summary>
        /// Correct answers per subject, seeded with zero for six subjects. The lookups in
        /// GetSubjectAnswerSuccess find these keys, and AddPerformanceBySubject only increments
        /// keys that are already present.
        /// </summary>
        private Dictionary<SubjectType, int> m_SubjectPerformanceSuccess = new Dictionary<SubjectType, int>()
        {
            {SubjectType.Geography, 0},
            {SubjectType.Science, 0},
            {SubjectType.History, 0},
            {SubjectType.Sports, 0},
            {SubjectType.Art, 0},
            {SubjectType.Entertainment, 0},
        };

        /// <summary>
        /// Wrong answers per subject, seeded and used the same way as the success table.
        /// </summary>
        private Dictionary<SubjectType, int> m_SubjectPerformanceFailed = new Dictionary<SubjectType, int>()
        {
             {SubjectType.Geography, 0},
            {SubjectType.Science, 0},
            {SubjectType.History, 0},
            {SubjectType.Sports, 0},
            {SubjectType.Art, 0},
            {SubjectType.Entertainment, 0},
        };

        /// <summary>
        /// Totals across all subjects. They are incremented alongside the per-subject counts, and
        /// AnswerTotalNum adds the two.
        /// </summary>
        private int m_AnswerSuccessNum;

        private int m_AnswerFailedNum;


        private int m_Coin;
    
        private int m_Dimand;

        /// <summary>
        /// Read through AgainChance and spent one at a time by UsePropChance. No method in this
        /// class adds to it.
        /// </summary>
        private int m_PropChance; //Try again

        /// <summary>
        /// Count of correct-answer items, raised by AddCorrectAnswer and spent one at a time by
        /// UseCorrectAnswer.
        /// </summary>
        private int m_CorrectAnswer;

        /// <summary>
        /// Every constructor starts this at MaxFreeLife. AddLife does not cap it at that value.
        /// </summary>
        private int m_Life;

        public const int MaxFreeLife = 3;

        private string m_Account;

        private string m_Password;

        private int m_PlayerID;

        private string m_PlayerName;

        private int m_PlayerHeadID;

        /// <summary>
        /// Cumulative experience, never reset on level-up. The current level's progress is m_Exp
        /// minus m_LastLevelTotalExp.
        /// </summary>
        private int m_Exp;

        /// <summary>
        /// Experience span of the current level. It starts at 10 and doubles on each level-up in
        /// AddExp.
        /// </summary>
        private int m_LevelMaxExp;

        /// <summary>
        /// Cumulative experience at which the current level began. It is 0 at level 1.
        /// </summary>
        private int m_LastLevelTotalExp;

        private int m_Level;

        private int m_MarathonMaxCorrect;

        /// <summary>
        /// Starts at -1. It changes only through the LifeTime setter, which does not save, so a new
        /// value reaches the save only when another mutator calls SaveData.
        /// </summary>
        private long m_LifeTime;

        private int m_WinNum;

        private int m_LoseNum;

        private int m_DrawNum;

        private int m_GiveupNum;

        /// <summary>
        /// Result flag of the most recent match: Win sets it, and Lose, Draw and Giveup clear it.
        /// </summary>
        private bool m_WinLast;

        private int m_CurWinningStreak;

        private int m_MaxWinningStreak;

        private bool m_AnswerCorrect;

        private int m_CurCorrectStreak;

        private int m_MaxCorrectStreak;

        private int m_PlayedGameNum;

        private int m_Score;

        private int m_PlayerHeadwearID;

        /// <summary>
        /// Prefix of the settings key, followed directly by the ID. For player ID 3 the key is
        /// "Answer.PlayerInfo3".
        /// </summary>
        private const string SaveKeyPrefix = "Answer.PlayerInfo";

        /// <summary>
        /// Takes the next counter value as the ID. Fields not set here, such as the streaks and
        /// m_LastLevelTotalExp, keep their zero defaults.
        /// </summary>
        public PlayerInfo()
        {
            m_Account = string.Empty;
            m_Password = string.Empty;
            m_PlayerName = string.Empty;
            m_LevelMaxExp = 10;
            m_Level = 1;
            m_LifeTime = -1;
            m_AnswerSuccessNum = 0;
            m_AnswerFailedNum = 0;
            m_Coin = 0;
            m_Dimand = 0;
            m_PropChance = 0;
            m_CorrectAnswer = 0;
            m_Life = MaxFreeLife;
            m_PlayerHeadID = 0;
            m_Exp = 0;
            m_PlayerID = NextPlayerId++;
        }
        /// <summary>
        /// Uses the given ID and raises the shared counter past it. For example, with NextPlayerId
        /// at 2, id 5 moves the counter to 6, while id 1 leaves it at 2.
        /// </summary>
        public PlayerInfo(int id)
        {
            m_Account = string.Empty;
            m_Password = string.Empty;
            m_PlayerName = string.Empty;
            m_LevelMaxExp = 10;
            m_Level = 1;
            m_LifeTime = -1;
            m_AnswerSuccessNum = 0;
            m_AnswerFailedNum = 0;
            m_Coin = 0;
            m_Dimand = 0;
            m_PropChance = 0;
            m_CorrectAnswer = 0;
            m_Life = MaxFreeLife;
            m_PlayerHeadID = 0;
            m_Exp = 0;

            m_PlayerID = id;
            if (NextPlayerId <= id)
            {
                NextPlayerId = id + 1;
            }
        }

        /// <summary>
        /// The level argument sets m_Level only. m_LevelMaxExp stays 10 and m_LastLevelTotalExp
        /// stays 0, and AddExp computes its thresholds from those two fields, not from the level.
        /// </summary>
        public PlayerInfo(int headID, int level, string name)
        {
            m_Account = string.Empty;
            m_Password = string.Empty;
            m_PlayerName = string.Empty;
            m_LevelMaxExp = 10;
            m_Level = 1;
            m_LifeTime = -1;
            m_AnswerSuccessNum = 0;
            m_AnswerFailedNum = 0;
            m_Coin = 0;
            m_Dimand = 0;
            m_PropChance = 0;
            m_CorrectAnswer = 0;
            m_Life = MaxFreeLife;
            m_PlayerName = name;
            m_PlayerHeadID = headID;
            m_Exp = 0;
            m_Level = level;

            m_PlayerID = NextPlayerId++;
        }

        /// <summary>
        /// Rewrites the whole profile under this player's key on every call, not just the changed
        /// field.
        /// </summary>
        public void SaveData()
        {
            string json = ToJson();

            string name = SaveKeyPrefix + m_PlayerID;
            GameEntry.Setting.SetString(name, json);
        }

        /// <summary>
        /// When no setting exists for the current ID, the fields keep their in-memory values.
        /// </summary>
        public void LoadData()
        {
            string name = SaveKeyPrefix + m_PlayerID;

            if (GameEntry.Setting.HasSetting(name))
            {
                string json = GameEntry.Setting.GetString(name);

                FromDict(json);
            }
        }

        /// <summary>
        /// The subject tables are passed with SubjectType keys, and FromDict reads those keys back
        /// as enum names through Enum.Parse.
        /// </summary>
        public string ToJson()
        {
            var dict = new Dictionary<string, object>
            {
                //Subject
                {"SubjectPerformanceSuccess", m_SubjectPerformanceSuccess},
                {"SubjectPerformanceFailed", m_SubjectPerformanceFailed},
                {"AnswerSuccessNum", m_AnswerSuccessNum},
                {"AnswerFailedNum", m_AnswerFailedNum},
                {"Coin", m_Coin},
                {"Dimand", m_Dimand},
                {"PropChance", m_PropChance},
                {"CorrectAnswer", m_CorrectAnswer},
                {"Life", m_Life},
                {"Account", m_Account},
                {"Password", m_Password},
                {"PlayerName", m_PlayerName},
                {"PlayerHeadID", m_PlayerHeadID},
                {"Exp", m_Exp},
                {"LevelMaxExp", m_LevelMaxExp},
                {"LastLevelTotalExp", m_LastLevelTotalExp},
                {"Level",m_Level},
                {"MarathonMaxCorrect", m_MarathonMaxCorrect},
                {"LifeTime", m_LifeTime},
                {"WinNum", m_WinNum},
                {"LoseNum", m_LoseNum},
                {"DrawNum", m_DrawNum},
                { "GiveupNum", m_GiveupNum},
                {"WinLast",m_WinLast},
                {"CurWinningStreak", m_CurWinningStreak},
                {"MaxWinningStreak", m_MaxWinningStreak},
                {"AnswerCorrect", m_AnswerCorrect},
                {"CurCorrectStreak", m_CurCorrectStreak},
                {"MaxCorrectStreak", m_MaxCorrectStreak},
                {"PlayedGameNum", m_PlayedGameNum},
                {"Score",m_Score},
                {"PlayerHeadwearID", m_PlayerHeadwearID },
                { "PlayerID", m_PlayerID }
            };


            return MiniJson.Serialize(dict);
        }

        /// <summary>
        /// Every key listed below must be present: the dictionary indexer throws
        /// KeyNotFoundException for a missing one. Subjects absent from the saved tables keep their
        /// current counts rather than being reset.
        /// </summary>
        public void FromDict(string json)
        {
            var dict = (Dictionary<string, object>)MiniJson.Deserialize(json);

            var successBySubject = dict["SubjectPerformanceSuccess"] as Dictionary<string, object>;

            foreach (var s in successBySubject)
            {
                // Enum.Parse throws ArgumentException for a name that is not a SubjectType member.
                // Convert.ToInt32 accepts whatever numeric type the JSON parser produced.
                var type = (SubjectType)Enum.Parse(typeof(SubjectType), s.Key);
                m_SubjectPerformanceSuccess[type] = Convert.ToInt32(s.Value);
            }

            var failedBySubject = dict["SubjectPerformanceFailed"] as Dictionary<string, object>;

            foreach (var s in failedBySubject)
            {
                var type = (SubjectType)Enum.Parse(typeof(SubjectType), s.Key);
                m_SubjectPerformanceFailed[type] = Convert.ToInt32(s.Value);
            }


            m_AnswerSuccessNum = Convert.ToInt32(dict["AnswerSuccessNum"]);
            m_AnswerFailedNum = Convert.ToInt32(dict["AnswerFailedNum"]);
            m_Coin = Convert.ToInt32(dict["Coin"]);
            m_Dimand = Convert.ToInt32(dict["Dimand"]);
            m_PropChance = Convert.ToInt32(dict["PropChance"]);
            m_CorrectAnswer = Convert.ToInt32(dict["CorrectAnswer"]);
            m_Life = Convert.ToInt32(dict["Life"]);
            m_Account = Convert.ToString(dict["Account"]);
            m_Password = Convert.ToString(dict["Password"]);
            m_PlayerName = Convert.ToString(dict["PlayerName"]);
            m_PlayerHeadID = Convert.ToInt32(dict["PlayerHeadID"]);
            m_Exp = Convert.ToInt32(dict["Exp"]);
            m_LevelMaxExp = Convert.ToInt32(dict["LevelMaxExp"]);
            m_LastLevelTotalExp = Convert.ToInt32(dict["LastLevelTotalExp"]);
            m_Level = Convert.ToInt32(dict["Level"]);
            m_MarathonMaxCorrect = Convert.ToInt32(dict["MarathonMaxCorrect"]);
            // LifeTime is stored as a long, so it is read with Convert.ToInt64 rather than
            // Convert.ToInt32.
            m_LifeTime = Convert.ToInt64(dict["LifeTime"]);
            m_WinNum = Convert.ToInt32(dict["WinNum"]);
            m_LoseNum = Convert.ToInt32(dict["LoseNum"]);
            m_DrawNum = Convert.ToInt32(dict["DrawNum"]);
            m_GiveupNum = Convert.ToInt32(dict["GiveupNum"]);
            m_WinLast = Convert.ToBoolean(dict["WinLast"]);
            m_CurWinningStreak = Convert.ToInt32(dict["CurWinningStreak"]);
            m_MaxWinningStreak = Convert.ToInt32(dict["MaxWinningStreak"]);
            m_AnswerCorrect = Convert.ToBoolean(dict["AnswerCorrect"]);
            m_CurCorrectStreak = Convert.ToInt32(dict["CurCorrectStreak"]);
            m_MaxCorrectStreak = Convert.ToInt32(dict["MaxCorrectStreak"]);
            m_PlayedGameNum = Convert.ToInt32(dict["PlayedGameNum"]);
            m_Score = Convert.ToInt32(dict["Score"]);

            m_PlayerHeadwearID = Convert.ToInt32(dict["PlayerHeadwearID"]);
            // The saved ID replaces the current one. NextPlayerId is not adjusted here, unlike in
            // the id constructor.
            m_PlayerID = Convert.ToInt32(dict["PlayerID"]);
        }

        /// <summary>
        /// 添加题目
        /// </summary>
        /// <param name="subjectType"></param>
        /// <param name="isSuccess"></param>
        public void AddPerformanceBySubject(SubjectType subjectType, bool isSuccess)
        {
            //true 成功 false 失败
            if (isSuccess)
            {
                // The per-subject count is incremented only when the subject key exists, but the
                // overall total below is always incremented.
                if (m_SubjectPerformanceSuccess.ContainsKey(subjectType))
                {
                    m_SubjectPerformanceSuccess[subjectType] += 1;
                }
                m_AnswerSuccessNum += 1;


                // Every correct answer extends the streak, the first one of a run included; a wrong
                // answer resets it below.
                m_CurCorrectStreak += 1;
                if (m_CurCorrectStreak > m_MaxCorrectStreak)
                {
                    m_MaxCorrectStreak = m_CurCorrectStreak;
                }

                //计算分数

                AddScore(3);
            }
            else
            {
                if (m_SubjectPerformanceFailed.ContainsKey(subjectType))
                {
                    m_SubjectPerformanceFailed[subjectType] += 1;
                }
                m_AnswerFailedNum += 1;

                // Only the current streak is cleared; m_MaxCorrectStreak keeps its best value.
                m_CurCorrectStreak = 0;
                AddScore(1);
            }

            // The last answer's result is kept in the save. AddScore has already saved once, and
            // this saves again with the new flag.
            m_AnswerCorrect = isSuccess;
            SaveData();
        }

        /// <summary>
        /// 消耗金币
        /// </summary>
        /// <param name="useNum"></param>
        public void UseCoin(int useNum, GameFrameworkAction success, GameFrameworkAction failed)
        {
            // The balance may reach zero but not go below it. With 5 coins, useNum 5 succeeds and
            // leaves 0, while useNum 6 calls failed and leaves the balance unchanged and unsaved.
            if (m_Coin - useNum >= 0)
            {
                m_Coin -= useNum;
                if (success != null)
                {
                    // The success callback runs before SaveData, so it already sees the reduced
                    // balance.
                    success();
                }
                SaveData();

            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        }

        public void AddCoin(int num)
        {
            m_Coin += num;
            SaveData();
        }

        /// <summary>
        /// 消耗钻石
        /// </summary>
        /// <param name="useNum"></param>
        public void UseDimand(int useNum, GameFrameworkAction success, GameFrameworkAction failed)
        {
            // Same rule as UseCoin: the spend succeeds only when the balance stays at zero or
            // above, and a failure changes and saves nothing.
            if (m_Dimand - useNum >= 0)
            {
                m_Dimand -= useNum;
                if (success != null)
                {
                    success();
                }
                SaveData();
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        }

        //添加钻石
        public void AddDimand(int num)
        {
            m_Dimand += num;
            SaveData();
        }

        //using a life
        public void UseLife(int useNum, GameFrameworkAction success, GameFrameworkAction failed)
        {
            // Lives can be spent down to exactly zero. Asking for more than remain calls failed
            // and changes nothing.
            if (m_Life - useNum >= 0)
            {
                m_Life -= useNum;
                if (success != null)
                {
                    success();
                }
                SaveData();
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        }

        public void AddLife(int num)
        {
            // No upper bound is applied, so lives can exceed MaxFreeLife.
            m_Life += num;
            SaveData();
        }

        public void UsePropChance(GameFrameworkAction success, GameFrameworkAction failed)
        {
            // Spends exactly one item per call, with no amount argument.
            if (m_PropChance > 0)
            {
                m_PropChance -= 1;

                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
            // Unlike the other spend methods, this saves on both the success and the failure path,
            // after the callback has run.
            SaveData();
        }

        //使用正确答案道具
        public void UseCorrectAnswer(GameFrameworkAction success, GameFrameworkAction failed)
        {
            if (m_CorrectAnswer > 0)
            {
                // The decrement is saved before the success callback runs, which is the reverse of
                // the order used in UsePropChance.
                m_CorrectAnswer -= 1;
                SaveData();
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        }

        //添加正确答案道具
        public void AddCorrectAnswer(int num)
        {
            m_CorrectAnswer += num;
            SaveData();
        }

        //恢复马拉松最大数量
        public void RecoverMarathonMaxCorrect(int num)
        {
            // Replaces the stored value instead of adding to it.
            m_MarathonMaxCorrect = num;
            SaveData();
        }

        //经验
        public void AddExp(int num)
        {
            m_Exp += num;

            // Gains every level the total reaches. From a new profile, AddExp(25) gives Exp 25, and
            // 25 - 0 >= 10, so Level 2, LastLevelTotalExp 10, LevelMaxExp 20. Then 25 - 10 = 15
            // stays below 20 until more is added.
            while (m_Exp - m_LastLevelTotalExp >= m_LevelMaxExp)
            {
                m_Level += 1;
                m_LastLevelTotalExp += m_LevelMaxExp;
                // Level spans run 10, 20, 40, 80, so the cumulative thresholds are 10, 30 and 70.
                // From a new profile, AddExp(75) passes three times and ends at Level 4,
                // LastLevelTotalExp 70, LevelMaxExp 80, with 5 experience into the level.
                m_LevelMaxExp *= 2;
            }
            SaveData();
        }



        public int AnswerSuccessNum
        {
            get
            {
                return m_AnswerSuccessNum;
            }
        }

        public int AnswerFailedNum
        {
            get
            {
                return m_AnswerFailedNum;
            }
        }

        /// <summary>
        /// Sum of correct and wrong answers over all subjects.
        /// </summary>
        public int AnswerTotalNum
        {
            get
            {
                return AnswerSuccessNum + AnswerFailedNum;
            }
        }

        public int Coin
        {
            get
            {
                return m_Coin;
            }
        }

        public int Dimand
        {
            get
            {
                return m_Dimand;
            }
        }

        /// <summary>
        /// Same value as m_PropChance under another name.
        /// </summary>
        public int AgainChance
        {
            get
            {
                return m_PropChance;
            }
        }

        public int CorrectAnswer
        {
            get
            {
                return m_CorrectAnswer;
            }
        }

        public int Life
        {
            get
            {
                return m_Life;
            }
        }

        /// <summary>
        /// Account and Password have no setters; only FromDict changes them after construction.
        /// </summary>
        public string Account
        {
            get
            {
                return m_Account;
            }
        }

        public string Password
        {
            get
            {
                return m_Password;
            }
        }

        /// <summary>
        /// This setter and the two head setters below save immediately, unlike the LifeTime setter.
        /// </summary>
        public string PlayerName
        {
            get
            {
                return m_PlayerName;
            }

            set
            {
                m_PlayerName = value;
                SaveData();
            }
        }

        public int PlayerHeadID
        {
            get
            {
                return m_PlayerHeadID;
            }

            set
            {
                m_PlayerHeadID = value;
                SaveData();
            }
        }

        public int PlayerHeadwearID
        {
            get
            {
                return m_PlayerHeadwearID;
            }

            set
            {
                m_PlayerHeadwearID = value;
                SaveData();
            }
        }

        public int Exp
        {
            get
            {
                return m_Exp;
            }
        }

        /// <summary>
        /// The span of the current level, not a cumulative total. A progress bar is Exp minus
        /// LastLevelTotalExp out of this value; at Exp 25 and Level 2 that is 15 of 20.
        /// </summary>
        public int LevelMaxExp
        {
            get
            {
                return m_LevelMaxExp;
            }
        }

        public int LastLevelTotalExp
        {
            get
            {
                return m_LastLevelTotalExp;
            }
        }

        public int Level
        {
            get
            {
                return m_Level;
            }
        }

        public int MarathonMaxCorrect
        {
            get
            {
                return m_MarathonMaxCorrect;
            }
        }

        public long LifeTime
        {
            get
            {
                return m_LifeTime;
            }

            set
            {
                m_LifeTime = value;
            }
        }

        /// <summary>
        /// 得到主题正确的题目
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetSubjectAnswerSuccess(SubjectType type)
        {
            // The indexer throws KeyNotFoundException for any subject that was not seeded in the
            // table.
            return m_SubjectPerformanceSuccess[type];
        }

        public int GetSubjectAnswerFail(SubjectType type)
        {
            return m_SubjectPerformanceFailed[type];
        }

        /// <summary>
        /// Each result method counts one played game, so PlayedGameNum equals the sum of wins,
        /// losses, draws and give-ups recorded on this profile.
        /// </summary>
        public void Win()
        {
            m_WinNum += 1;


            // Every win extends the streak, the first one of a run included; Lose, Draw and Giveup
            // reset it.
            m_CurWinningStreak += 1;
            if (m_CurWinningStreak > m_MaxWinningStreak)
            {
                m_MaxWinningStreak = m_CurWinningStreak;
            }

            m_WinLast = true;
            m_PlayedGameNum += 1;
            SaveData();
        }

        /// <summary>
        /// Lose, Draw and Giveup all clear the win streak and the last-win flag the same way,
        /// differing only in which counter they raise.
        /// </summary>
        public void Lose()
        {
            m_LoseNum += 1;
            m_CurWinningStreak = 0;
            m_WinLast = false;
            m_PlayedGameNum += 1;
            SaveData();
        }

        public void Draw()
        {
            m_DrawNum += 1;
            m_CurWinningStreak = 0;
            m_WinLast = false;
            m_PlayedGameNum += 1;
            SaveData();
        }

        public void Giveup()
        {
            m_GiveupNum += 1;
            m_CurWinningStreak = 0;
            m_WinLast = false;
            m_PlayedGameNum += 1;
            SaveData();
        }

        public int WinNum
        {
            get
            {
                return m_WinNum;
            }
        }

        public int LoseNum
        {
            get
            {
                return m_LoseNum;
            }
        }

        public int GiveupNum
        {
            get
            {
                return m_GiveupNum;
            }
        }

        public int DrawNum
        {
            get
            {
                return m_DrawNum;
            }
        }

        public int MaxWinningStreak
        {
            get
            {
                return m_MaxWinningStreak;
            }
        }

        public int MaxCorrectStreak
        {
            get
            {
                return m_MaxCorrectStreak;
            }
        }

        public int PlayedGameNum
        {
            get
            {
                return m_PlayedGameNum;
            }
        }


        public int Score
        {
            get
            {
                return m_Score;
            }
        }

        /// <summary>
        /// Also called from AddPerformanceBySubject, so one answered question causes two saves.
        /// </summary>
        public void AddScore(int num)
        {
            m_Score += num;
            SaveData();
        }

        public int PlayerID
        {
            get
            {
                return m_PlayerID;
            }
        }

        /// <summary>
        /// Shared by all instances and never written to the save. It restarts at 0 each run unless
        /// the id constructor or new instances raise it.
        /// </summary>
        static int NextPlayerId = 0;
    }

}
