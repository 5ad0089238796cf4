/*
 * Panel that presents the character for one subject and reports the player's choice to its owner
 * through two subscribable callbacks: one for another spin, one for entering the game with the
 * shown subject. OpenForm stores the subject, fills the title, sprite and name from it and shows
 * the panel. HaveAnotherChance then chooses which buttons are visible. ClassicModeForm subscribes
 * when it opens and unsubscribes when it closes.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class ShowCharacter : XMonoBehavior
    {
        [SerializeField]
        private Text m_Tilet;
        [SerializeField]
        private Image m_Character;
        [SerializeField]
        private Text m_CharacterName;

        /// <summary>
        /// 再来一次按钮
        /// </summary>
        [SerializeField]
        private GameObject m_AgainChanceBtn;

        [SerializeField]
        private Text m_ChanceNum;
        /// <summary>
        /// 进入游戏
        /// </summary>
        [SerializeField]
        private GameObject m_EnterGameBtn;

        [SerializeField]
        private GameObject m_EnterGameCenterBtn;

        /// <summary>
        /// Multicast delegates that stay null while nothing is subscribed, which is why both click
        /// handlers check for null before invoking.
        /// </summary>
        private GameFrameworkAction OnAgainChance;
        private GameFrameworkAction<SubjectType, bool> OnEnterGame;

        private SubjectType m_SubjectType;

        protected override void OnAwake()
        {
            base.OnAwake();

            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AgainChanceBtn), OnClickChance);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_EnterGameBtn), OnClickEnterGame);
            // The side and centre enter buttons share one handler; HaveAnotherChance shows only
            // one of them at a time.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_EnterGameCenterBtn), OnClickEnterGame);
        }

        public void OpenForm(SubjectType subject)
        {
            // Stored before the Set helpers run, since each of them reads m_SubjectType.
            m_SubjectType = subject;
            SetSubjectName();
            SetCharacter();
            SetCharacterName();

            gameObject.SetActive(true);
        }

        public void HaveAnotherChance(bool active)
        {
            // Passing true shows the again and side enter buttons; false leaves only the centre
            // enter button.
            m_AgainChanceBtn.SetActive(active);
            m_EnterGameBtn.SetActive(active);

            m_EnterGameCenterBtn.SetActive(!active);
        }

        /// <summary>
        /// 订阅再来一次回调
        /// </summary>
        public void SubOnAgainChance(GameFrameworkAction onChance)
        {
            OnAgainChance += onChance;
        }
        public void UnSubOnAgainChance(GameFrameworkAction onChance)
        {
            OnAgainChance -= onChance;
        }

        /// <summary>
        /// 订阅进入游戏回调
        /// </summary>
        /// <param name="onEnterGame"></param>
        public void SubOnEnterGame(GameFrameworkAction<SubjectType, bool> onEnterGame)
        {
            OnEnterGame += onEnterGame;
        }
        public void UnSubOnEnterGame(GameFrameworkAction<SubjectType, bool> onEnterGame)
        {
            OnEnterGame -= onEnterGame;
        }

        /// <summary>
        /// 再次开启次数
        /// </summary>
        private void SetChanceNum()
        {
            m_ChanceNum.text = GameEntry.GM.PlayerInfo.AgainChance.ToString();
        }

        /// <summary>
        /// 题目标题（科目类型）
        /// </summary>
        private void SetSubjectName()
        {
            m_Tilet.text = GameEntry.GM.SubjectName(m_SubjectType);
        }

        /// <summary>
        /// 科目对应的图片
        /// </summary>
        private void SetCharacter()
        {
            string path = GameEntry.GM.SubjectCharacterPath(m_SubjectType);
            ResourceUtility.LoadUISprite(path, m_Character, true);
            m_Character.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 科目对应角色名字
        /// </summary>
        private void SetCharacterName()
        {
            m_CharacterName.text = GameEntry.GM.SubjectCharacterName(m_SubjectType);
        }

        /// <summary>
        /// 再来一次
        /// </summary>
        /// <param name="go"></param>
        private void OnClickChance(GameObject go)
        {
            // The panel hides itself before the callback runs, so a new spin or an ad starts with
            // it closed.
            Close(false);

            if (OnAgainChance != null)
            {
                OnAgainChance();
            }
        }
        /// <summary>
        /// 进入游戏
        /// </summary>
        /// <param name="go"></param>
        private void OnClickEnterGame(GameObject go)
        {
            if (OnEnterGame != null)
            {
                // Reports false as the second argument, whereas ClassicModeForm's select button
                // passes true.
                OnEnterGame(m_SubjectType, false);
            }
        }
    }
}
