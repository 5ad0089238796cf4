using GameFramework;

namespace MyGame
{
    /// <summary>
    /// Options for one opening of AdvertiseForm. OnOpen reads them once.
    /// </summary>
    public class AdvertiseParams
    {
        /// <summary>
        /// 显示样式。
        /// </summary>
        public AdvertiseType Mode
        {
            // Its numeric value selects the 1-based layout object in the form.
            get;set;
        }

        /// <summary>
        /// 标题文本。
        /// </summary>
        public string Title
        {
            get;set;
        }

        /// <summary>
        /// 消息内容。
        /// </summary>
        public string Message
        {
            get;set;
        }

        /// <summary>
        /// 确认按钮文本。
        /// </summary>
        public string ConfirmText
        {
            get;set;
        }

        /// <summary>
        /// 视频推广的按钮是否显示。
        /// </summary>
        public bool IsVideoIconActive
        {
            get;set;
        }

        /// <summary>
        /// 点击确认按钮事件。
        /// </summary>
        public GameFrameworkAction OnClickConfirm
        {
            // Either callback may be null. The form checks before invoking it.
            get;set;
        }

        /// <summary>
        /// 点击取消按钮事件。
        /// </summary>
        public GameFrameworkAction OnClickCancel
        {
            get;set;
        }
    }
}
