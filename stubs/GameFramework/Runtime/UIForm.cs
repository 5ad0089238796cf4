// Replacement for UnityGameFramework.Runtime.UIForm (written from this project's calls): the component that marks an open UI form instance.
using GameFramework.UI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Added by the UIComponent to each form instance: the serial id of its current opening, its asset, its
    /// group and its script.
    /// </summary>
    public sealed class UIForm : MonoBehaviour
    {
        public int SerialId
        {
            get;
            internal set;
        }

        public string UIFormAssetName
        {
            get;
            internal set;
        }

        public IUIGroup UIGroup
        {
            get;
            internal set;
        }

        public UIFormLogic Logic
        {
            get;
            internal set;
        }
    }
}
