/*
 * Fills one achievement row in the list from a DRAchievement record passed in as a plain object.
 * SetData reads the record, gets a localized description from GetDesc and a completion ratio from
 * GetProgress, then picks the icon and which widgets to show. Both helpers switch on the same
 * achievement type code and use the record's Num as the target, and GetProgress reads the player's
 * running stats from GameEntry.GM.PlayerInfo. A ratio below 1 shows the gray icon, the percentage
 * and the award count, and 1 or more shows the normal icon and the done marker. SetData can be
 * called again to reuse the row for another record.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;

        [SerializeField]
        private Text m_AchievementName;

        [SerializeField]
        private Text m_Desc;

        [SerializeField]
        private Text m_Progress;

        [SerializeField]
        private Text m_Award;

        [SerializeField]
        private GameObject m_AwardBg;

        [SerializeField]
        private GameObject m_Done;

        /// <summary>
        /// The record last given to SetData. It is overwritten even when the cast fails, so it can
        /// be null after a bad call.
        /// </summary>
        private DRAchievement m_data;


        public void SetData(object userData)
        {
            // "as" gives null for a null argument or any type other than DRAchievement. The early
            // return then leaves every widget showing whatever the previous call set.
            m_data = userData as DRAchievement;
            if (m_data == null)
                return;

            m_AchievementName.text = m_data.Name;
            m_Desc.text = GetDesc(m_data.Type, m_data.Num);
            float curVal = GetProgress(m_data.Type, m_data.Num);
            // The 1.0 threshold decides both the icon and the branch below. For example, 7 wins
            // against a Num of 10 gives 0.7, which shows the gray icon.
            string iconPath = curVal < 1 ? m_data.GrayIconPath : m_data.IconPath;
            ResourceUtility.LoadUISprite(iconPath, m_Icon);
            // GetProgress returns 0 for a Num of 0, a missing PlayerInfo or an unknown type, so
            // such rows always fall into this unfinished branch and show 0 %.
            if (curVal < 1)
            {
                // P0 multiplies by 100 and rounds to a whole percentage, so 0.7 is shown as 70
                // with the current culture's percent sign.
                m_Progress.text = curVal.ToString("P0");
                m_Award.text = m_data.AwardNum.ToString();
                m_Progress.gameObject.SetActive(true);
                m_AwardBg.SetActive(true);
                m_Done.SetActive(false);
            }
            else
            {
                // In the finished branch m_Progress and m_Award keep their old text and are only
                // hidden.
                m_Progress.gameObject.SetActive(false);
                m_AwardBg.SetActive(false);
                m_Done.SetActive(true);
            }
        }

        /// <summary>
        /// Achievement types map to localized description keys, each formatted with Num. An unknown
        /// type returns the literal "{0}". The codes must stay in step with GetProgress.
        /// </summary>
        private string GetDesc(int type, int num)
        {
            string str = "{0}";
            switch (type)
            {
                case csAchievementType.WinNum:
                    str = GameEntry.Localization.GetString("Achievement.WinGameDesc", num);
                    break;
                case csAchievementType.WinningStreak:
                    str = GameEntry.Localization.GetString("Achievement.ContinueWinGameDesc", num);
                    break;
                case csAchievementType.AnswerNum:
                    str = GameEntry.Localization.GetString("Achievement.AnswerCorrectlyDesc", num);
                    break;
                case csAchievementType.CorrectStreak:
                    str = GameEntry.Localization.GetString("Achievement.ContinueAnswerCorrectlyDesc", num);
                    break;
                case csAchievementType.Sports:
                    str = GameEntry.Localization.GetString("Achievement.SportCorrectlyDesc", num);
                    break;
                case csAchievementType.Art:
                    str = GameEntry.Localization.GetString("Achievement.ArtCorrectlyDesc", num);
                    break;
                case csAchievementType.Science:
                    str = GameEntry.Localization.GetString("Achievement.ScienceCorrectlyDesc", num);
                    break;
                case csAchievementType.History:
                    str = GameEntry.Localization.GetString("Achievement.HistoryCorrectlyDesc", num);
                    break;
                case csAchievementType.Geography:
                    str = GameEntry.Localization.GetString("Achievement.GeographyCorrectlyDesc", num);
                    break;
                case csAchievementType.Entertainment:
                    str = GameEntry.Localization.GetString("Achievement.EntertainmentCorrectlyDesc", num);
                    break;
                case csAchievementType.PlayedGame:
                    str = GameEntry.Localization.GetString("Achievement.GameDone", num);
                    break;
            }
            return str;
        }

        /// <summary>
        /// Returns the player's current stat divided by the target Num. The result is not clamped,
        /// so 15 wins against a target of 10 gives 1.5, and anything of 1 or more counts as done.
        /// The streak types read the best streak recorded (MaxWinningStreak, MaxCorrectStreak), so
        /// breaking a streak later does not lower shown progress.
        /// </summary>
        private float GetProgress(int type, int num)
        {
            // Returning before the division keeps a target of 0 from producing infinity or NaN.
            if (num == 0)
                return 0;
            PlayerInfo playerInfo = GameEntry.GM.PlayerInfo;
            if (playerInfo == null)
                return 0;
            float curVal = 0;
            switch (type)
            {
                case csAchievementType.WinNum:
                    // The float cast makes the division fractional. With two integers, 7 / 10
                    // would give 0.
                    curVal = (float)playerInfo.WinNum / num;
                    break;
                case csAchievementType.WinningStreak:
                    curVal = (float)playerInfo.MaxWinningStreak / num;
                    break;
                case csAchievementType.AnswerNum:
                    curVal = (float)playerInfo.AnswerSuccessNum / num;
                    break;
                case csAchievementType.CorrectStreak:
                    curVal = (float)playerInfo.MaxCorrectStreak / num;
                    break;
                case csAchievementType.Sports:
                    // The six subject achievements share one lookup, keyed by SubjectType, that
                    // returns the count of correct answers in that subject.
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.Sports) / num;
                    break;
                case csAchievementType.Art:
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.Art) / num;
                    break;
                case csAchievementType.Science:
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.Science) / num;
                    break;
                case csAchievementType.History:
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.History) / num;
                    break;
                case csAchievementType.Geography:
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.Geography) / num;
                    break;
                case csAchievementType.Entertainment:
                    curVal = (float)playerInfo.GetSubjectAnswerSuccess(SubjectType.Entertainment) / num;
                    break;
                case csAchievementType.PlayedGame:
                    curVal = (float)playerInfo.PlayedGameNum / num;
                    break;
            }
            return curVal;
        }
    }
}
