/*
 * One row of the statistics screen: a subject icon at its sprite's native size, the subject name,
 * and two result texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class StatisticsItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_Text;
        [SerializeField]
        private Text m_Right;
        [SerializeField]
        private Text m_Wrong;

        public void SetData(string subtitle, Sprite sprite, string your, string opponent)
        {
            m_Icon.sprite = sprite;
            m_Icon.SetNativeSize();
            m_Text.text = subtitle;
            // m_Right receives the player's result and m_Wrong the opponent's.
            m_Right.text = your;
            m_Wrong.text = opponent;
        }
    }
}
