/*
 * Small profile panel showing the player's name and a localized level line. The profile button
 * closes this panel and opens PlayerForm. The settings button opens SettingForm on top, and
 * OnClose closes it again. Refresh is public and rereads PlayerInfo, so it can update the panel
 * while it is open.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class OtherForm : UGuiForm
    {
        [SerializeField]
        private Text m_PlayerName;

        [SerializeField]
        private Text m_PlayerLevel;

        [SerializeField]
        private GameObject m_BrowsePersonalProfileBtn;

        [SerializeField]
        private GameObject m_SettingBtn;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            EventTriggerListener.Get(m_BrowsePersonalProfileBtn).AddClick(ClickPlayerBtn);

            EventTriggerListener.Get(m_SettingBtn).AddClick(ClickSettingBtn);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            Refresh();
        }

        /// <summary>
        /// SettingForm, opened from here, closes with this form.
        /// </summary>
        protected override void OnClose(object userData)
        {
            UGuiForm settingForm = GameEntry.UI.GetUIForm(UIFormId.SettingForm);
            if (settingForm != null)
            {
                settingForm.Close();
            }
            base.OnClose(userData);
        }

        public void Refresh()
        {
            PlayerInfo playerInfo = GameEntry.GM.PlayerInfo;
            m_PlayerName.text = playerInfo.PlayerName;
            // The level is passed as a format argument to the "PlayerForm.Level" localization
            // string.
            m_PlayerLevel.text = GameEntry.Localization.GetString("PlayerForm.Level", playerInfo.Level);
        }

        private void ClickPlayerBtn(GameObject go)
        {
            // The panel closes before PlayerForm opens, so the two are not shown together.
            Close();
            GameEntry.UI.OpenUIForm(UIFormId.PlayerForm);
        }

        private void ClickSettingBtn(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.SettingForm);
        }
    }
}
