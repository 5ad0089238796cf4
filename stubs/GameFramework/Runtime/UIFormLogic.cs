// Replacement for UnityGameFramework.Runtime.UIFormLogic (written from this project's calls): the lifecycle base of a UI form's script.
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The script of a UI form. The UIComponent calls OnInit on the instance's first open only, OnOpen on
    /// every open, OnUpdate every frame while open and OnClose on close. Visible shows or hides the object.
    /// </summary>
    public abstract class UIFormLogic : MonoBehaviour
    {
        private bool m_Available = false;
        private bool m_Visible = false;

        public UIForm UIForm
        {
            get
            {
                return GetComponent<UIForm>();
            }
        }

        public string Name
        {
            get
            {
                return gameObject.name;
            }
            set
            {
                gameObject.name = value;
            }
        }

        /// <summary>
        /// True while the form is open.
        /// </summary>
        public bool Available
        {
            get
            {
                return m_Available;
            }
        }

        public bool Visible
        {
            get
            {
                return m_Available && m_Visible;
            }
            set
            {
                m_Visible = value;
                gameObject.SetActive(value);
            }
        }

        protected internal virtual void OnInit(object userData)
        {
        }

        protected internal virtual void OnOpen(object userData)
        {
            m_Available = true;
            Visible = true;
        }

        protected internal virtual void OnClose(object userData)
        {
            Visible = false;
            m_Available = false;
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
