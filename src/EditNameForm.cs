/*
 * Lets the player rename themselves. Listeners are wired in OnInit, and OnOpen preloads the
 * current name. Confirm is enabled only for a non-empty, changed name. Confirming stores the name
 * on PlayerInfo, posts it through HttpHelper, closes the form and refreshes PlayerForm's name if
 * that form is open.
 */
using GameFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class EditNameForm : UGuiForm
    {

        [SerializeField]
        private Button m_EditNameConfirmBtn;

        [SerializeField]
        private InputField m_EditNameInput;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            m_EditNameConfirmBtn.onClick.AddListener(ClickEditNameConfirmBtn);
            m_EditNameInput.onValueChanged.AddListener(EditNameInputValueChanged);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Confirm stays disabled until the player edits the name. Setting an unchanged text
            // fires no onValueChanged, so the check is made here too.
            m_EditNameInput.text = GameEntry.GM.PlayerInfo.PlayerName;
            EditNameInputValueChanged(m_EditNameInput.text);
        }

        private void EditNameInputValueChanged(string val)
        {
            // string.Equals is an exact, case-sensitive comparison, so "Bob" to "bob" counts as a
            // change. A name made only of spaces is also accepted.
            bool isEnabled = !string.IsNullOrEmpty(val) && !val.Equals(GameEntry.GM.PlayerInfo.PlayerName);
            m_EditNameConfirmBtn.interactable = isEnabled;
        }

        private void ClickEditNameConfirmBtn()
        {
            string name = m_EditNameInput.text;
            // The local name is set before the post and does not depend on its outcome.
            GameEntry.GM.PlayerInfo.PlayerName = name;
            XMonoSingleton<HttpHelper>.Instance.PostName(name);
            Close();
            PlayerForm playerForm = GameEntry.UI.GetUIForm(UIFormId.PlayerForm) as PlayerForm;
            if (playerForm != null)
            {
                playerForm.RefreshPlayerNameUI();
            }
        }

        public void OnCloseBtnClick()
        {
            Close();
        }
    }
}
