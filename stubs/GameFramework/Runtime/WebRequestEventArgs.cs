// Replacement for UnityGameFramework.Runtime's web request events (written from this project's calls): WebRequestSuccessEventArgs, WebRequestFailureEventArgs.
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A web request got a 2xx answer.
    /// </summary>
    public sealed class WebRequestSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();
        private byte[] m_WebResponseBytes = null;

        public override int Id
        {
            get
            {
                return EventId;
            }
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

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            UserData = null;
            m_WebResponseBytes = null;
        }

        internal static WebRequestSuccessEventArgs Create(int serialId, string webRequestUri, byte[] webResponseBytes, object userData)
        {
            WebRequestSuccessEventArgs e = ReferencePool.Acquire<WebRequestSuccessEventArgs>();
            e.SerialId = serialId;
            e.WebRequestUri = webRequestUri;
            e.m_WebResponseBytes = webResponseBytes;
            e.UserData = userData;
            return e;
        }
    }

    /// <summary>
    /// A web request failed: no answer, a timeout, or a status outside 2xx.
    /// </summary>
    public sealed class WebRequestFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();

        public override int Id
        {
            get
            {
                return EventId;
            }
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

        public string ErrorMessage
        {
            get;
            private set;
        }

        public object UserData
        {
            get;
            private set;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            ErrorMessage = null;
            UserData = null;
        }

        internal static WebRequestFailureEventArgs Create(int serialId, string webRequestUri, string errorMessage, object userData)
        {
            WebRequestFailureEventArgs e = ReferencePool.Acquire<WebRequestFailureEventArgs>();
            e.SerialId = serialId;
            e.WebRequestUri = webRequestUri;
            e.ErrorMessage = errorMessage;
            e.UserData = userData;
            return e;
        }
    }
}
