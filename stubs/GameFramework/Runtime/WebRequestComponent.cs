// Replacement for UnityGameFramework.Runtime.WebRequestComponent (written from this project's calls): real HTTP requests, reported through the event component.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GameFramework;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Sends each request for real with HttpClient on a worker task (POST with the bytes, GET when there are
    /// none; 10 s timeout). Update reports finished requests on the main thread by firing
    /// WebRequestSuccessEventArgs (2xx) or WebRequestFailureEventArgs through the EventComponent.
    /// </summary>
    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        private static readonly HttpClient s_HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly List<WebRequestTask> m_Tasks = new List<WebRequestTask>();
        private int m_Serial = 0;

        /// <summary>
        /// Requests in flight or finished but not yet reported.
        /// </summary>
        public int WaitingTaskCount
        {
            get
            {
                return m_Tasks.Count;
            }
        }

        public int AddWebRequest(string webRequestUri, byte[] postData, object userData)
        {
            WebRequestTask task = new WebRequestTask(++m_Serial, webRequestUri, userData);
            task.Work = Task.Run(() => SendAsync(webRequestUri, postData));
            m_Tasks.Add(task);
            return task.SerialId;
        }

        private void Update()
        {
            foreach (WebRequestTask task in m_Tasks.ToArray())
            {
                if (!task.Work.IsCompleted)
                {
                    continue;
                }

                m_Tasks.Remove(task);
                EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
                if (eventComponent == null)
                {
                    Log.Warning("Web request '" + task.WebRequestUri + "' finished, but there is no event component.");
                    continue;
                }

                KeyValuePair<byte[], string> result = task.Work.Result;
                if (result.Value == null)
                {
                    eventComponent.Fire(this, WebRequestSuccessEventArgs.Create(task.SerialId, result.Key, task.UserData));
                }
                else
                {
                    eventComponent.Fire(this, WebRequestFailureEventArgs.Create(task.SerialId, task.UserData));
                }
            }
        }

        /// <summary>
        /// The answer's bytes and null on success; null and the error message on failure.
        /// </summary>
        private static async Task<KeyValuePair<byte[], string>> SendAsync(string webRequestUri, byte[] postData)
        {
            try
            {
                using (HttpResponseMessage response = postData == null
                    ? await s_HttpClient.GetAsync(webRequestUri)
                    : await s_HttpClient.PostAsync(webRequestUri, new ByteArrayContent(postData)))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    return response.IsSuccessStatusCode
                        ? new KeyValuePair<byte[], string>(bytes, null)
                        : new KeyValuePair<byte[], string>(null, "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception exception)
            {
                return new KeyValuePair<byte[], string>(null, exception.Message);
            }
        }

        /// <summary>
        /// One request and its running work.
        /// </summary>
        private sealed class WebRequestTask
        {
            public WebRequestTask(int serialId, string webRequestUri, object userData)
            {
                SerialId = serialId;
                WebRequestUri = webRequestUri;
                UserData = userData;
            }

            public int SerialId
            {
                get;
                private set;
            }

            public string WebRequestUri
            {
                get;
                private set;
            }

            public object UserData
            {
                get;
                private set;
            }

            public Task<KeyValuePair<byte[], string>> Work
            {
                get;
                set;
            }
        }
    }
}
