// Stand-in for Unity's UnityEngine.UI widgets (not the real engine): their state and events, no drawing or layout.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of what a UI draws.
    /// </summary>
    public abstract class Graphic : Behaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    /// <summary>
    /// A Graphic that masks can clip; the stencil fields are there for subclasses such as HoleImage.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected int m_StencilValue;
        protected Material m_MaskMaterial;
        [SerializeField]
        private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }
    }

    /// <summary>
    /// A label.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    /// <summary>
    /// A picture: a sprite and how much of it is filled (0..1).
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
        }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }
    }

    /// <summary>
    /// Clips its children; nothing is drawn, so it only answers whether it is active.
    /// </summary>
    public class Mask : Behaviour
    {
        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }
    }

    /// <summary>
    /// Base of the widgets the player works.
    /// </summary>
    public class Selectable : Behaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// The Image on the same object.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    /// <summary>
    /// A click on an active, interactable button invokes onClick.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    /// <summary>
    /// An on/off switch. onValueChanged is raised only when isOn changes. In a group, a toggle turned on first
    /// turns the others off (their events fire first); with allowSwitchOff false a click on the toggle that is
    /// on does nothing.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField]
        internal bool m_IsOn;
        [SerializeField]
        private ToggleGroup m_Group;
        private readonly ToggleEvent m_OnValueChanged = new ToggleEvent();

        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.Unregister(this);
                }

                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.Register(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }

                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.Register(this);
                    m_Group.TurnOthersOff(this);
                }

                m_OnValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable || (m_IsOn && m_Group != null && !m_Group.allowSwitchOff))
            {
                return;
            }

            isOn = !m_IsOn;
        }

        private void Awake()
        {
            if (m_Group != null)
            {
                m_Group.Register(this);
            }
        }

        private void OnDestroy()
        {
            if (m_Group != null)
            {
                m_Group.Unregister(this);
            }
        }
    }

    /// <summary>
    /// Keeps at most one of its toggles on.
    /// </summary>
    public class ToggleGroup : Behaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void Register(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle toggle in m_Toggles.ToArray())
            {
                if (toggle != on && toggle != null)
                {
                    toggle.isOn = false;
                }
            }
        }
    }

    /// <summary>
    /// A value from 0 to 1; onValueChanged is raised only when it changes.
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;
        private readonly SliderEvent m_OnValueChanged = new SliderEvent();

        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped != m_Value)
                {
                    m_Value = clamped;
                    m_OnValueChanged.Invoke(clamped);
                }
            }
        }
    }

    /// <summary>
    /// A text box; onValueChanged is raised only when text changes.
    /// </summary>
    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = string.Empty;
        private readonly OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string text = value ?? string.Empty;
                if (text != m_Text)
                {
                    m_Text = text;
                    m_OnValueChanged.Invoke(text);
                }
            }
        }
    }

    /// <summary>
    /// Mask helpers; there are no canvases, so the root stands for the canvas and no mask is nested.
    /// </summary>
    public static class MaskUtilities
    {
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Transform root = start;
            while (root.parent != null)
            {
                root = root.parent;
            }

            return root;
        }

        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            return 0;
        }
    }

    /// <summary>
    /// Stencil material cache; Add hands out a copy of the base material.
    /// </summary>
    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction,
            ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            return new Material(baseMat);
        }

        public static void Remove(Material customMat)
        {
        }
    }
}
