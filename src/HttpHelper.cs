using System.Collections.Generic;
using GameFramework;
using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// Posts the player's profile fields to the game server, each as a small JSON body to
    /// GlobalData.Url + the post's name. The posts go one at a time: the next is sent once the
    /// current one has succeeded.
    /// </summary>
    public class HttpHelper : XMonoSingleton<HttpHelper>
    {
        private Queue<HttpPost> m_Posts = new Queue<HttpPost>();
        private HttpPost m_CurPost = null;

        public void PostName(string name)
        {
            Post("PostName", "name", name);
        }

        public void PostHead(int head)
        {
            Post("PostHead", "head", head);
        }

        public void PostHeadwear(int headwear)
        {
            Post("PostHeadwear", "headwear", headwear);
        }

        public void PostScore(int score)
        {
            Post("PostScore", "score", score);
        }

        public void PostAccuracy(float accuracy)
        {
            // Sent as a double, a number type every JSON writer takes.
            Post("PostAccuracy", "accuracy", (double)accuracy);
        }

        private void Post(string eventName, string key, object value)
        {
            Dictionary<string, object> body = new Dictionary<string, object>();
            body[key] = value;
            m_Posts.Enqueue(new HttpPost(eventName, Utility.Json.ToJsonData(body), OnPostSuccess));
            // A post that ended in the reconnect dialog never succeeds. Its confirm restarts the
            // game, which this object outlives, so a post sent before the restart is dropped.
            if (m_CurPost != null && m_CurPost.IsStale)
            {
                m_CurPost = null;
            }
            if (m_CurPost == null)
            {
                SendNext();
            }
        }

        private void SendNext()
        {
            m_CurPost = m_Posts.Count > 0 ? m_Posts.Dequeue() : null;
            if (m_CurPost != null)
            {
                m_CurPost.Send();
            }
        }

        private void OnPostSuccess()
        {
            SendNext();
        }

        /// <summary>
        /// One post. A failure resends the same body, as LoginServer does, until HttpBase opens
        /// its reconnect dialog after GlobalData.ConnectMaxCount failures.
        /// </summary>
        private class HttpPost : HttpBase
        {
            private string m_Name;
            private byte[] m_JsonData;
            private GameFrameworkAction m_OnSuccess;
            private EventComponent m_Event;

            public HttpPost(string name, byte[] jsonData, GameFrameworkAction onSuccess)
            {
                m_Name = name;
                m_JsonData = jsonData;
                m_OnSuccess = onSuccess;
            }

            /// <summary>
            /// True once the event component it was sent through is gone (the game restarted).
            /// </summary>
            public bool IsStale
            {
                get
                {
                    return m_Event != GameEntry.Event;
                }
            }

            public void Send()
            {
                m_Event = GameEntry.Event;
                Init(m_Name, SendSuccess, SendFailure);
                SendMsg(m_JsonData, null);
            }

            private void SendSuccess(string response, object userData)
            {
                Log.Info(m_EventName + " response : " + response);
                m_OnSuccess();
            }

            private void SendFailure(string response, object userData)
            {
                Log.Info(m_EventName + " failed, sending again");
                SendMsg(m_JsonData, userData);
            }
        }
    }
}
