/*
 * Sends one JSON web request to a URL made of GlobalData.Url plus an event name, and routes the
 * framework's global web request events back to the caller's callbacks. Init stores the name and
 * both callbacks, subscribes the two handlers and opens a connect form, so it has to run before
 * SendMsg. SendMsg records the serial id of the request it adds, and each handler ignores events
 * whose serial id differs. On success the connect form closes, the success callback runs and both
 * handlers are unsubscribed. On failure a counter rises and the failure callback runs until the
 * counter reaches GlobalData.ConnectMaxCount; after that a dialog offers a restart.
 */
using System;
using UnityGameFramework.Runtime;
using GameFramework;
using System.Text;
using GameFramework.Event;
using UnityEngine.SceneManagement;
using GameFramework.Resource;

namespace MyGame
{
    public class HttpBase
    {
        /// <summary>
        /// -1 means no connect form is open for this instance yet; Init checks this value, so a
        /// second Init call does not open a second form.
        /// </summary>
        protected int m_ConnectFormSerialId = -1;
        // The request last sent; every HttpBase hears every web request event.
        private int m_WebRequestSerialId = 0;
        /// <summary>
        /// Compared with GlobalData.ConnectMaxCount after each matching failure. With a maximum of
        /// 3, failures one and two call the failure callback, and the third opens the restart
        /// dialog.
        /// </summary>
        protected int m_FailureCount = 0;

        /// <summary>
        /// Signature shared by the success and failure callbacks: the response text (or a fixed
        /// label on failure) and the user data passed to SendMsg.
        /// </summary>
        public delegate void CallBack(string response, object userData);

        public HttpBase() { }

        protected string m_EventName
        {
            get;
            set;
        }

        protected CallBack m_SuccessAction
        {
            get;
            set;
        }

        protected CallBack m_FailureAction
        {
            get;
            set;
        }

        /// <summary>
        /// The connect form is opened only once per instance, guarded by m_ConnectFormSerialId == -1.
        /// </summary>
        protected void Init(string name, CallBack success, CallBack failure)
        {
            m_EventName = name;
            m_SuccessAction = success;
            m_FailureAction = failure;
            // Both subscriptions stay active until RemoveEvent runs, which happens after a
            // matching success or when the restart dialog is confirmed.
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            if (m_ConnectFormSerialId == -1)
            {
                // The instance itself goes to the connect form as its user data.
                m_ConnectFormSerialId = UIExtension.OpenUIForm(GameEntry.UI, UIFormId.ConnectForm, this).Value;
            }
        }

        protected void RemoveEvent()
        {
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
        }

        protected virtual void SendMsg(byte[] jsonData, object userData)
        {
            // Overwriting the serial id means only events for the latest request pass the
            // handlers' filter; results for an earlier request still in flight are dropped.
            m_WebRequestSerialId = GameEntry.WebRequest.AddWebRequest( GlobalData.Url + m_EventName,jsonData, userData);
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.SerialId != m_WebRequestSerialId)
            {
                return;
            }
            string response = Utility.Converter.GetString(ne.GetWebResponseBytes());
            if (m_SuccessAction != null)
            {
                // The connect form is closed only when a success callback is set; without one, the
                // form stays open and only a warning is logged.
                GameEntry.UI.CloseUIForm(m_ConnectFormSerialId);
                m_SuccessAction(response, ne.UserData);
            }
            else
            {
                GameFramework.Log.Warning("成功事件回调为空！！！！");
            }
            // Unsubscribes after its request's success, so later responses no longer reach this
            // instance.
            RemoveEvent();
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.SerialId != m_WebRequestSerialId)
            {
                return;
            }
            // Failure does not unsubscribe, so events for a retry sent from the failure callback
            // still reach this instance.
            m_FailureCount++;
            GameFramework.Log.Info("重连次数 ："+m_FailureCount);
            if (m_FailureCount < GlobalData.ConnectMaxCount)
            {
                // The non-empty label is passed as the response; LoginServer's failure callback
                // resends only when the response is non-empty.
                Reconnect("Reconnect ",ne.UserData);
            }
            else
            {
                ReLogin("ReLogin",ne.UserData);
            }
        }

        private void Reconnect(string response, object userData)
        {
            if (m_FailureAction != null)
            {
                m_FailureAction(response, userData);
            }
            else
            {
                GameFramework.Log.Warning("失败事件回调为空！！！！");
            }
        }

        private void ReLogin(string response, object userData)
        {
            // Closes the connect form and shows a single-button dialog. Its confirm action
            // unsubscribes both handlers and restarts the whole framework.
            GameEntry.UI.CloseUIForm(m_ConnectFormSerialId);
            var dialogParams = new DialogParams()
            {
                Mode = 1,
                Title = GameEntry.Localization.GetString("WebRequestReconnect.Title"),
                Message = GameEntry.Localization.GetString("WebRequestReconnect.Error"),
                ConfirmText = GameEntry.Localization.GetString("WebRequestReconnect.OKButton"),
                UserData = null,
                OnClickConfirm = (obj) => {
                    RemoveEvent();
                    UnityGameFramework.Runtime.GameEntry.Shutdown(ShutdownType.Restart);
                }
            };
            UIExtension.OpenDialog(GameEntry.UI, dialogParams);
        }
    }



}
