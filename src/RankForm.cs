using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Rank tab. It shows the player's own figures, the ones posted to the server: name, score and
    /// answer accuracy.
    /// </summary>
    public class RankForm : UGuiForm
    {
        [SerializeField]
        private Text m_PlayerName;

        [SerializeField]
        private Text m_PlayerScore;

        [SerializeField]
        private Text m_PlayerAccuracy;

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.Reporter.RankingShow();

            PlayerInfo playerInfo = GameEntry.GM.PlayerInfo;
            m_PlayerName.text = playerInfo.PlayerName;
            m_PlayerScore.text = GameEntry.Localization.GetString("RankForm.Score", playerInfo.Score);
            // Accuracy is 0 before any answer, which avoids a division by zero.
            float accuracy = 0;
            if (playerInfo.AnswerTotalNum != 0)
            {
                accuracy = playerInfo.AnswerSuccessNum / (float)playerInfo.AnswerTotalNum;
            }
            m_PlayerAccuracy.text = GameEntry.Localization.GetString("RankForm.Accuracy", accuracy.ToString("P0"));
        }
    }
}
