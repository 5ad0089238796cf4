/*
 * A component that turns Unity EventSystem pointer callbacks (enter, exit, down, up, click) into
 * public delegate fields, so code can attach handlers to any GameObject without writing its own
 * handler class. Each callback invokes the GameObject-only delegate first, then the delegate that
 * also receives SerialId. The extension class wires click handlers that play a UI sound and an
 * optional press-scale effect before the caller's callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using GameFramework.Localization;
using GameFramework;

namespace MyGame
{
    public class EventTriggerListener : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerClickHandler
    {
        //=常用事件函数参数传递为Go=;
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate onClick;
        public VoidDelegate onDown;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public VoidDelegate onUp;
        //=传递Go ＋ int id作为参数=;
        public delegate void IntDelegate(GameObject go, int serialId);
        public IntDelegate onIntClick;
        public IntDelegate onIntDown;
        public IntDelegate onIntEnter;
        public IntDelegate onIntExit;
        public IntDelegate onIntUp;
        /// <summary>
        /// Set only through Get(go, id), so it stays 0 on listeners obtained with Get(go) alone. A
        /// later Get with another id on the same listener overwrites it.
        /// </summary>
        public int SerialId { get; private set; }

        static public EventTriggerListener Get(GameObject go)
        {
            return go.GetOrAddComponent<EventTriggerListener>();
        }

        static public EventTriggerListener Get(GameObject go, int id)
        {
            EventTriggerListener listener = go.GetOrAddComponent<EventTriggerListener>();
            listener.SerialId = id;
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The null checks are needed because no handler may be attached. The two delegate
            // kinds are independent, so both fire when both are set.
            if (onClick != null) { onClick(gameObject); }
            if (onIntClick != null) { onIntClick(gameObject, SerialId); }

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null) { onDown(gameObject); }
            if (onIntDown != null) { onIntDown(gameObject, SerialId); }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null) { onEnter(gameObject); }
            if (onIntEnter != null) { onIntEnter(gameObject, SerialId); }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null) { onExit(gameObject); }
            if (onIntExit != null) { onIntExit(gameObject, SerialId); }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) { onUp(gameObject); }
            if (onIntUp != null) { onIntUp(gameObject, SerialId); }
        }
    }
    public static class EventTriggerListenerExtensions
    {
        public static void AddClick(this EventTriggerListener trigger,
            EventTriggerListener.VoidDelegate callback, bool isScale = true)
        {
            // Clearing first makes AddClick replace earlier handlers rather than add to them,
            // including handlers attached directly to onClick. Calls then run in this order: the
            // sound, the optional 0.9 press pulse over 0.1 s each way, then the callback.
            trigger.onClick = null;
            trigger.onClick += go =>
            {
                GameEntry.Sound.PlayUISound(10001);
                if (isScale)
                {
                    go.transform.ToScaleOnce(0.9f, 0.1f);
                }
            };
            trigger.onClick += callback;
        }

        /// <summary>
        /// Works like the other overload but on onIntClick, and scaling is off by default here.
        /// </summary>
        public static void AddClick(this EventTriggerListener trigger, EventTriggerListener.IntDelegate callback, bool isScale = false)
        {
            trigger.onIntClick = null;
            trigger.onIntClick += (go, serialId) =>
            {
                GameEntry.Sound.PlayUISound(10001);
                if (isScale)
                {
                    go.transform.ToScaleOnce(0.9f, 0.1f);
                }
            };
            trigger.onIntClick += callback;
        }
    }
   
}
