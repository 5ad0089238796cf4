// Stand-in for the DOTween library (a small working replacement, not DOTween itself): tween settings and the shortcuts the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Chained settings of a tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }

    /// <summary>
    /// Tweens of a Transform's local values, and DOKill.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new Tweener(target, duration, () => target.localScale, v => target.localScale = v, endValue));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Start(new Tweener(target, duration, () => new Vector3(target.localPosition.x, 0f, 0f),
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0f, 0f)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Start(new Tweener(target, duration, () => new Vector3(target.localPosition.y, 0f, 0f),
                v => target.localPosition = new Vector3(target.localPosition.x, v.x, target.localPosition.z), new Vector3(endValue, 0f, 0f)));
        }

        /// <summary>
        /// Fast turns each angle the short way (at most 180 degrees); the other modes go straight to the end angles.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // WorldAxisAdd and LocalAxisAdd here rotate to endValue as absolute angles, while in
            // DOTween they add endValue to the current rotation.
            Func<Vector3, Vector3, Vector3> endFromStart = null;
            if (mode == RotateMode.Fast)
            {
                endFromStart = (a, b) => new Vector3(a.x + Shortest(b.x - a.x), a.y + Shortest(b.y - a.y), a.z + Shortest(b.z - a.z));
            }
            return Start(new Tweener(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, endFromStart));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        internal static Tweener Start(Tweener tweener)
        {
            DOTween.Add(tweener);
            return tweener;
        }

        private static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }
    }

    /// <summary>
    /// Tweens of UI widgets.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Start(new Tweener(target, duration, () => new Vector3(target.color.a, 0f, 0f),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0f, 0f)));
        }
    }
}
