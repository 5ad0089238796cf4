using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// Opens, finds and closes the game's forms by UIFormId, through the UIForm data table.
    /// </summary>
    public static class UIExtension
    {
        /// <summary>
        /// Opens the form in its table group. Returns its serial id, or null when the id has no
        /// table row or the form allows one instance and is already open.
        /// </summary>
        public static int? OpenUIForm(this UIComponent uiComponent, UIFormId uiFormId, object userData = null)
        {
            DRUIForm drUIForm = GetUIFormRow(uiFormId);
            if (drUIForm == null)
            {
                return null;
            }

            if (!drUIForm.AllowMultiInstance && uiComponent.HasUIForm(drUIForm.AssetName))
            {
                return null;
            }

            return uiComponent.OpenUIForm(drUIForm.AssetName, drUIForm.UIGroupName, userData);
        }

        /// <summary>
        /// The open form of that id, or null when it is not open.
        /// </summary>
        public static UGuiForm GetUIForm(this UIComponent uiComponent, UIFormId uiFormId)
        {
            DRUIForm drUIForm = GetUIFormRow(uiFormId);
            if (drUIForm == null)
            {
                return null;
            }

            UIForm uiForm = uiComponent.GetUIForm(drUIForm.AssetName);
            if (uiForm == null)
            {
                return null;
            }

            return uiForm.Logic as UGuiForm;
        }

        public static void CloseUIForm(this UIComponent uiComponent, UGuiForm uiForm)
        {
            uiComponent.CloseUIForm(uiForm.UIForm);
        }

        /// <summary>
        /// Opens a DialogForm with these parameters.
        /// </summary>
        public static void OpenDialog(this UIComponent uiComponent, DialogParams dialogParams)
        {
            uiComponent.OpenUIForm(UIFormId.DialogForm, dialogParams);
        }

        private static DRUIForm GetUIFormRow(UIFormId uiFormId)
        {
            IDataTable<DRUIForm> dtUIForm = GameEntry.DataTable.GetDataTable<DRUIForm>();
            DRUIForm drUIForm = dtUIForm.GetDataRow((int)uiFormId);
            if (drUIForm == null)
            {
                Log.Warning(string.Format("Can not load UI form '{0}' from data table.", uiFormId));
            }

            return drUIForm;
        }
    }
}
