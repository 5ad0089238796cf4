using System.Collections.Generic;
using GameFramework.DataTable;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Player profile: name, level and one AchievementItem per achievement row. Its buttons open
    /// EditNameForm and OtherForm.
    /// </summary>
    public class PlayerForm : UGuiForm
    {
        [SerializeField]
        private Text m_PlayerName;

        [SerializeField]
        private Text m_PlayerLevel;

        [SerializeField]
        private GameObject m_EditNameBtn;

        [SerializeField]
        private GameObject m_OtherBtn;

        [SerializeField]
        private Transform m_AchievementContent;

        [SerializeField]
        private AchievementItem m_AchievementItemTmp;

        private List<AchievementItem> m_AchievementItems = new List<AchievementItem>();

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            EventTriggerListener.Get(m_EditNameBtn).AddClick(ClickEditNameBtn);
            EventTriggerListener.Get(m_OtherBtn).AddClick(ClickOtherBtn);

            // The template only serves Instantiate; each copy is shown when it is filled.
            m_AchievementItemTmp.gameObject.SetActive(false);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.Reporter.PersonalShow();

            RefreshPlayerNameUI();
            m_PlayerLevel.text = GameEntry.Localization.GetString("PlayerForm.Level", GameEntry.GM.PlayerInfo.Level);
            // Rebuilt on every open, so progress reached since the last open shows.
            CreateAchievementItems();
        }

        /// <summary>
        /// OtherForm, opened from here, closes with this page.
        /// </summary>
        protected override void OnClose(object userData)
        {
            UGuiForm otherForm = GameEntry.UI.GetUIForm(UIFormId.OtherForm);
            if (otherForm != null)
            {
                otherForm.Close();
            }
            base.OnClose(userData);
        }

        /// <summary>
        /// Called by EditNameForm after a rename.
        /// </summary>
        public void RefreshPlayerNameUI()
        {
            m_PlayerName.text = GameEntry.GM.PlayerInfo.PlayerName;
        }

        private void CreateAchievementItems()
        {
            ClearAchievementItems();
            IDataTable<DRAchievement> dtAchievement = GameEntry.DataTable.GetDataTable<DRAchievement>();
            foreach (DRAchievement achievement in dtAchievement)
            {
                AchievementItem item = Instantiate(m_AchievementItemTmp, m_AchievementContent);
                item.gameObject.SetActive(true);
                item.SetData(achievement);
                m_AchievementItems.Add(item);
            }
        }

        private void ClearAchievementItems()
        {
            foreach (AchievementItem item in m_AchievementItems)
            {
                Destroy(item.gameObject);
            }
            m_AchievementItems.Clear();
        }

        private void ClickEditNameBtn(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.EditNameForm);
        }

        private void ClickOtherBtn(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.OtherForm);
        }
    }
}
