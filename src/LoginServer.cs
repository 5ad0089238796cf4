/*
 * Sends a LoginData to the "Login" endpoint through HttpBase, logs non-empty success responses and
 * resends on failure. The constructor already calls Init, which subscribes the handlers and opens
 * the connect form, so ToServer can be called right after construction.
 */
using GameFramework;
using UnityEngine.Networking;

namespace MyGame
{
    public class LoginServer : HttpBase
    {
        public LoginData m_LoginData
        {
            get;
            private set;
        }

        public LoginServer(LoginData data)
        {
            m_LoginData = data;
            Init("Login", SendSuccess, SendFailure);
        }

        public void ToServer(object userData)
        {
            SendMsg(m_LoginData.ToJsonData(),userData);
        }

        private void SendSuccess(string response, object userData)
        {
            if (!string.IsNullOrEmpty(response))
            {
                Log.Info("SendSuccess response : " + response);
            }
        }

        private void SendFailure(string response, object userData)
        {
            // HttpBase passes a non-empty label here, so each failure below the maximum count
            // triggers another send of the same login data.
            if (!string.IsNullOrEmpty(response))
            {
                ToServer(userData);
                Log.Info("SendFailure response : " + response);
            }
        }
    }
}
