/*
 * Event arguments for a refresh event, carrying one untyped payload. Fill stores the payload and
 * returns the same instance, so it can be chained into firing the event. Clear drops the payload
 * so the instance can be reused. Every instance reports the same id.
 */
namespace MyGame
{
    /// <summary>
    /// 刷新数据框架事件参数。
    /// </summary>
    public class RefreshItemEventArgs : GameFramework.Event.GameEventArgs
    {
        public RefreshItemEventArgs()
        {
        }

        /// <summary>
        /// 获取刷新数据事件编号。
        /// </summary>
        public static readonly int EventId = typeof(RefreshItemEventArgs).GetHashCode();

        /// <summary>
        /// 获取事件编号。
        /// </summary>
        public override int Id
        {
            // The id is the hash code of the Type object, fixed for one process run but not
            // guaranteed across runs.
            get
            {
                return EventId;
            }
        }

        /// <summary>
        /// 清理刷新数据事件。
        /// </summary>
        public override void Clear()
        {
            // Dropping the reference keeps a reused instance from holding on to the previous
            // payload.
            UserData = null;
        }


        /// <summary>
        /// 获取用户自定义数据。
        /// </summary>
        public object UserData
        {
            get;
            // The private setter means only Fill and Clear change the payload.
            private set;
        }

        /// <summary>
        /// 填充刷新数据事件。
        /// </summary>
        /// <returns>刷新数据事件。</returns>
        public RefreshItemEventArgs Fill(object userData)
        {
            UserData = userData;
            return this;
        }
    }
}
