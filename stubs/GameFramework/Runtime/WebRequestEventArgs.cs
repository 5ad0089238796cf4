// Replacement for UnityGameFramework.Runtime's web request events (written from this project's calls): WebRequestSuccessEventArgs, WebRequestFailureEventArgs and their shared base.
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Stand-in only (the framework has no such class): what both web request events carry, the serial id
    /// AddWebRequest returned and the user data the request was added with.
    /// </summary>
    public abstract class WebRequestEventArgs : GameEventArgs
    {
        public int SerialId
        {
            get;
            protected set;
        }

        public object UserData
        {
            get;
            protected set;
        }

        public override void Clear()
        {
            SerialId = 0;
            UserData = null;
        }
    }

    /// <summary>
    /// A web request got a 2xx answer.
    /// </summary>
    public sealed class WebRequestSuccessEventArgs : WebRequestEventArgs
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

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }

        public override void Clear()
        {
            base.Clear();
            m_WebResponseBytes = null;
        }

        internal static WebRequestSuccessEventArgs Create(int serialId, byte[] webResponseBytes, object userData)
        {
            WebRequestSuccessEventArgs e = ReferencePool.Acquire<WebRequestSuccessEventArgs>();
            e.SerialId = serialId;
            e.m_WebResponseBytes = webResponseBytes;
            e.UserData = userData;
            return e;
        }
    }

    /// <summary>
    /// A web request failed: no answer, a timeout, or a status outside 2xx.
    /// </summary>
    public sealed class WebRequestFailureEventArgs : WebRequestEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        internal static WebRequestFailureEventArgs Create(int serialId, object userData)
        {
            WebRequestFailureEventArgs e = ReferencePool.Acquire<WebRequestFailureEventArgs>();
            e.SerialId = serialId;
            e.UserData = userData;
            return e;
        }
    }
}
