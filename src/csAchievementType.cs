/*
 * The kinds are plain int constants, not an enum.
 */
namespace MyGame
{
    /// <summary>
    /// Achievement kinds, the values of DRAchievement.Type.
    /// </summary>
    public static class csAchievementType
    {
        public const int WinNum = 1;
        public const int WinningStreak = 2;
        public const int AnswerNum = 3;
        public const int CorrectStreak = 4;
        /// <summary>
        /// The subject codes 5 to 10 do not follow SubjectType: Sports is 5 here but 3 there, so
        /// one cannot be cast to the other.
        /// </summary>
        public const int Sports = 5;
        public const int Art = 6;
        public const int Science = 7;
        public const int History = 8;
        public const int Geography = 9;
        public const int Entertainment = 10;
        public const int PlayedGame = 11;
    }
}
