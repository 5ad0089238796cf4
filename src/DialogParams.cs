using GameFramework;

namespace MyGame
{
    /// <summary>
    /// Options for one opening of DialogForm. The callbacks receive UserData.
    /// </summary>
    public class DialogParams
    {
        /// <summary>
        /// Button layout of the dialog (the callers pass 1 or 2), read by DialogForm.
        /// </summary>
        public int Mode
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public string ConfirmText
        {
            get;
            set;
        }

        public object UserData
        {
            get;
            set;
        }

        public GameFrameworkAction<object> OnClickConfirm
        {
            get;
            set;
        }

        public GameFrameworkAction<object> OnClickCancel
        {
            get;
            set;
        }
    }
}
