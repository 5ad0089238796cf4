using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Message dialog. It is opened with a DialogParams as userData: Mode 1 shows only the confirm
    /// button, Mode 2 shows confirm and cancel. A button closes the form, then calls its callback
    /// with the params' UserData.
    /// </summary>
    public class DialogForm : UGuiForm
    {
        [SerializeField]
        private Text m_TitleText = null;

        [SerializeField]
        private Text m_MessageText = null;

        [SerializeField]
        private GameObject m_ConfirmBtn = null;

        [SerializeField]
        private Text m_ConfirmText = null;

        [SerializeField]
        private GameObject m_CancelBtn = null;

        [SerializeField]
        private Text m_CancelText = null;

        private object m_UserData = null;
        private GameFrameworkAction<object> m_OnClickConfirm = null;
        private GameFrameworkAction<object> m_OnClickCancel = null;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            EventTriggerListener.Get(m_ConfirmBtn).AddClick(OnConfirmButtonClick);
            EventTriggerListener.Get(m_CancelBtn).AddClick(OnCancelButtonClick);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            DialogParams dialogParams = userData as DialogParams;
            if (dialogParams == null)
            {
                Log.Warning("DialogParams is invalid.");
                return;
            }

            // Only Mode 2 has a cancel button; any other mode shows confirm alone.
            m_CancelBtn.SetActive(dialogParams.Mode == 2);
            m_CancelText.gameObject.SetActive(dialogParams.Mode == 2);

            m_TitleText.text = dialogParams.Title;
            m_MessageText.text = dialogParams.Message;
            m_ConfirmText.text = string.IsNullOrEmpty(dialogParams.ConfirmText) ? GameEntry.Localization.GetString("Dialog.Confirm") : dialogParams.ConfirmText;
            m_CancelText.text = GameEntry.Localization.GetString("Dialog.Cancel");

            m_UserData = dialogParams.UserData;
            m_OnClickConfirm = dialogParams.OnClickConfirm;
            m_OnClickCancel = dialogParams.OnClickCancel;
        }

        protected override void OnClose(object userData)
        {
            m_UserData = null;
            m_OnClickConfirm = null;
            m_OnClickCancel = null;
            base.OnClose(userData);
        }

        private void OnConfirmButtonClick(GameObject go)
        {
            // OnClose clears the fields, so the callback and its data are taken before Close().
            GameFrameworkAction<object> onClickConfirm = m_OnClickConfirm;
            object userData = m_UserData;
            Close();
            if (onClickConfirm != null)
            {
                onClickConfirm(userData);
            }
        }

        private void OnCancelButtonClick(GameObject go)
        {
            GameFrameworkAction<object> onClickCancel = m_OnClickCancel;
            object userData = m_UserData;
            Close();
            if (onClickCancel != null)
            {
                onClickCancel(userData);
            }
        }
    }
}
