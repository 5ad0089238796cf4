/*
 * Game-wide constants for room times, round limits, rewards and item prices, plus random helpers
 * that build opponents and player names from the data tables.
 */
using GameFramework;
using GameFramework.DataTable;
using UnityEngine;

namespace MyGame
{
    public static class GlobalData
    {
        public static string Url = string.Empty;
        public static int ConnectMaxCount = 3;


        #region 房间Data和玩家文字数据
        // 房间数据
        public static readonly int NormalRoomActivityMaxTime = 2 * 24 * 3600;
        /// <summary>
        /// Room times are in seconds: 2*24*3600 = 172800 for normal rooms above, 8*60 = 480 here.
        /// </summary>
        public static readonly int ChallengeRoomActivityMaxTime = 8 * 60;
        public static readonly int AnswerMaxTime = 20;

        // 游戏数值
        public static readonly float MaxStar = 3;
        public static readonly int MaxClassicRound = 25;
        public static readonly int MaxChallengeRound = 12;
        public static readonly int MaxDuelRound = 5;
        public static readonly int MarathonOneReward = 5;
        public static readonly int MarathonTwentyReward = 50;
        /// <summary>
        /// The duel reward and ticket arrays below each hold three entries.
        /// </summary>
        public const int ChallengeRewardCoin = 300;
        // 决斗模式奖励金币
        internal static readonly int[] DuelRewardCoin = new int[] { 400, 2000, 12000 };
        // 决斗模式-门票消耗数量
        internal static readonly int[] DuelGameTicketCoin = new int[] { 200, 1200, 7000 };

        // 经典模式-游戏道具
        // 金币
        public static readonly int ClassicBoomMoney = 480;
        public static readonly int ClassicChanceMoney = 240;
        public static readonly int ClassicSkipMoney = 480;

        // 限时模式-游戏道具
        // 金币
        public static readonly int MarathonBoomMoney = 100;
        public static readonly int MarathonChanceMoney = 0;
        public static readonly int MarathonSkipMoney = 100;

        // 决斗模式-游戏道具
        // 金币
        public static readonly int DuelBoomMoney = 0;
        public static readonly int DuelChanceMoney = 0;
        public static readonly int DuelSkipMoney = 0;

        /// <summary>
        /// 30 minutes: the time FreeAddPlayerLife takes to give back each missing life.
        /// </summary>
        public const int FreeGenerateLifeUseSeconds = 1800;

        #endregion

        // 静态方法
        public static PlayerInfo CreateRandomOpponent()
        {
            // 随机头像 昵称 等级
            int level = GameEntry.GM.PlayerInfo.Level;
            string randName = RandomPlayerName();
            int headIndex = UnityEngine.Random.Range(1, 8); // [1,7]

            // The level is drawn from the player's level up to 10 above it, because level + 11 is
            // excluded; a player at level 5 gets 5 to 15.
            return new PlayerInfo(headIndex, Utility.Random.GetRandom(level, level + 11), randName);
        }

        // 产生随机的玩家昵称
        public static string RandomPlayerName()
        {
            // Name and surname come from two independent random rows and are joined with a dot, so
            // the two parts need not come from the same row.
            IDataTable<DRPlayerName> drPlayerName = GameEntry.DataTable.GetDataTable<DRPlayerName>();
            var drPlayerNames = drPlayerName.GetAllDataRows();
            var randName = drPlayerNames[Utility.Random.GetRandom(0, drPlayerNames.Length)].Name;
            var randSurname = drPlayerNames[Utility.Random.GetRandom(0, drPlayerNames.Length)].Surname;
            return string.Format("{0}.{1}", randName, randSurname);
        }

        // 获取数组中的指定条件项
        public static int GetArrayAppointNum(int[] array, int length, int condition = 1)
        {
            // Counts the entries among the first length items that equal condition; length must
            // not exceed the array size. For {1, 0, 1} with length 3 the result is 2.
            int sum = 0;
            for (int i = 0; i < length; i++)
            {
                if (array[i] == condition)
                    sum++;
            }
            return sum;
        }

        // 50%几率
        public static bool IsRandom(int num = 50)
        {
            // True when a draw from 0 to 99 exceeds num, so a larger num makes true rarer, and num
            // 99 or more never gives true.
            return Utility.Random.GetRandom(0, 100) > num;//50%概率
        }
    }
}
