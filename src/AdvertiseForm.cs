/*
 * A dialog form whose texts, visible mode panel and button callbacks come from an AdvertiseParams
 * passed as userData on each open. OnInit wires the two button objects to the confirm and cancel
 * handlers. OnOpen copies the texts, selects the mode panel and stores the callbacks. OnClose
 * resets the mode and clears the title, message and callbacks, so a reused form starts empty. Each
 * click closes the form and then invokes the matching stored callback if it is set.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace MyGame
{
    public class AdvertiseForm : UGuiForm
    {
        [SerializeField]
        private Text m_TitleText = null;

        [SerializeField]
        private Text m_MessageText = null;

        [SerializeField]
        private GameObject[] m_ModeObjects = null;

        [SerializeField]
        private Text m_ConfirmTexts = null;

        [SerializeField]
        private GameObject m_VideoImage = null;

        [SerializeField]
        private GameObject m_CancelBtn = null;

        [SerializeField]
        private GameObject m_CommonBtn = null;

        /// <summary>
        /// Both callbacks are taken from the params on open. Either may be null, and then its click
        /// only closes the form.
        /// </summary>
        private GameFrameworkAction m_OnClickConfirm = null;
        private GameFrameworkAction m_OnClickCancel = null;

        /// <summary>
        /// This is the 1-based index into m_ModeObjects of the panel to show. 1 is also the value
        /// restored on close.
        /// </summary>
        private int m_DialogMode = 1;

        public int DialogMode
        {
            get
            {
                return m_DialogMode;
            }
        }

        public void OnConfirmButtonClick()
        {
            Close();
            if (m_OnClickConfirm != null)
            {
                m_OnClickConfirm();
            }
        }

        public void OnCancelButtonClick()
        {
            Close();
            if (m_OnClickCancel != null)
            {
                m_OnClickCancel();
            }
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // m_CancelBtn leads to the cancel path and m_CommonBtn to the confirm path. They are
            // registered in OnInit rather than OnOpen, so reopening the form does not add the
            // listeners again.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_CancelBtn), (go) =>
            {
                OnCancelButtonClick();
            });
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_CommonBtn), (go) =>
            {
                OnConfirmButtonClick();
            });
        }

        /// <summary>
        /// 打开对话框。
        /// </summary>
        /// <param name="userData">用户自定义数据。</param>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // A null userData passes this cast and is caught below, which leaves the previous
            // content in place. A userData of another type throws an InvalidCastException instead.
            AdvertiseParams advertiseParams = (AdvertiseParams)userData;

            if (advertiseParams == null)
            {
                Log.Warning("AdvertiseParams is invalid.");
                return;
            }

            m_DialogMode = (int)advertiseParams.Mode;
            RefreshDialogMode();

            m_TitleText.text = advertiseParams.Title;
            m_MessageText.text = advertiseParams.Message;
            m_ConfirmTexts.text = advertiseParams.ConfirmText;
            m_VideoImage.SetActive(advertiseParams.IsVideoIconActive);

            m_OnClickConfirm = advertiseParams.OnClickConfirm;
            m_OnClickCancel = advertiseParams.OnClickCancel;
        }

        /// <summary>
        /// 关闭对话框。
        /// </summary>
        /// <param name="userData">用户自定义数据。</param>
        protected override void OnClose(object userData)
        {
            m_DialogMode = 1;
            m_TitleText.text = string.Empty;
            m_MessageText.text = string.Empty;
            m_OnClickConfirm = null;
            m_OnClickCancel = null;
            base.OnClose(userData);
        }

        private void RefreshDialogMode()
        {
            // Panel i shows only when i equals the mode. For example, with three objects and mode
            // 2, i runs from 1 to 3 and only m_ModeObjects[1] is active. A mode of 0, or one above
            // the array length, hides every panel.
            for (int i = 1; i <= m_ModeObjects.Length; i++)
            {
                m_ModeObjects[i - 1].SetActive(i == m_DialogMode);
            }
        }
    }
}
