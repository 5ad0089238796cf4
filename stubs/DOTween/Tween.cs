// Stand-in for the DOTween library (a small working replacement, not DOTween itself): tweens, sequences and their settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Easing curves; Unset plays as OutQuad (the default ease).
    /// </summary>
    public enum Ease
    {
        /// <summary>
        /// Only these eases exist here; DOTween also has Expo, Circ, Elastic, Bounce and Flash
        /// eases and custom curves.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic,
        InOutCubic, InQuart, OutQuart, InOutQuart, OutBack, InBack
    }

    /// <summary>
    /// How a looping tween starts its next loop.
    /// </summary>
    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    /// <summary>
    /// How a rotation reaches its end angles.
    /// </summary>
    public enum RotateMode
    {
        Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd
    }

    /// <summary>
    /// Callback of a tween (OnComplete).
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// A running animation, advanced by game time. Killed tweens and completed ones are no longer active.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>
        /// Time slack, so that frames adding up to a duration in floats finish it.
        /// </summary>
        internal const float Epsilon = 1e-5f;

        public object target;

        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.Unset;
        internal TweenCallback m_OnComplete;
        private float m_DelayLeft = -1f;
        private bool m_Started;
        private bool m_Done;
        private bool m_Killed;

        public bool IsActive()
        {
            return !m_Killed && !m_Done;
        }

        public void Kill(bool complete = false)
        {
            if (!IsActive())
            {
                return;
            }
            if (complete)
            {
                if (!m_Started)
                {
                    m_Started = true;
                    OnStart();
                }
                CompleteNow();
            }
            m_Killed = true;
            DOTween.Remove(this);
        }

        /// <summary>
        /// Advances by dt seconds; returns the time left over once the tween has finished, or a negative number.
        /// </summary>
        internal float Advance(float dt)
        {
            if (!IsActive())
            {
                return dt;
            }
            if (TargetDestroyed())
            {
                m_Killed = true;
                return -1f;
            }
            if (!m_Started)
            {
                if (m_DelayLeft < 0f)
                {
                    m_DelayLeft = m_Delay;
                }
                m_DelayLeft -= dt;
                if (m_DelayLeft > Epsilon)
                {
                    return -1f;
                }
                dt = Math.Max(-m_DelayLeft, 0f);
                m_Started = true;
                OnStart();
            }
            float left = Play(dt);
            if (left >= 0f)
            {
                Finish();
            }
            return left;
        }

        /// <summary>
        /// Brings the tween back to its first frame (used by a looping sequence); start values stay captured.
        /// </summary>
        internal virtual void Rewind()
        {
            m_Done = false;
            m_Started = false;
            m_DelayLeft = -1f;
        }

        internal virtual bool HasTarget(object obj)
        {
            return target != null && Equals(target, obj);
        }

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        protected abstract void OnStart();

        protected abstract float Play(float dt);

        protected abstract void JumpToEnd();

        private void CompleteNow()
        {
            JumpToEnd();
            Finish();
        }

        private void Finish()
        {
            m_Done = true;
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }
    }

    /// <summary>
    /// Moves one value (kept as a Vector3) from its value at start to an end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly float m_Duration;
        private readonly Func<UnityEngine.Vector3> m_Getter;
        private readonly Action<UnityEngine.Vector3> m_Setter;
        private readonly Func<UnityEngine.Vector3, UnityEngine.Vector3, UnityEngine.Vector3> m_EndFromStart;
        private UnityEngine.Vector3 m_EndValue;
        private UnityEngine.Vector3 m_StartValue;
        private UnityEngine.Vector3 m_EndUsed;
        private bool m_Captured;
        private float m_Position;

        internal Tweener(object tweenTarget, float duration, Func<UnityEngine.Vector3> getter, Action<UnityEngine.Vector3> setter,
            UnityEngine.Vector3 endValue, Func<UnityEngine.Vector3, UnityEngine.Vector3, UnityEngine.Vector3> endFromStart = null)
        {
            target = tweenTarget;
            m_Duration = duration;
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_EndFromStart = endFromStart;
        }

        internal override void Rewind()
        {
            base.Rewind();
            m_Position = 0f;
        }

        protected override void OnStart()
        {
            if (!m_Captured)
            {
                m_Captured = true;
                m_StartValue = m_Getter();
                m_EndUsed = m_EndFromStart != null ? m_EndFromStart(m_StartValue, m_EndValue) : m_EndValue;
            }
        }

        protected override float Play(float dt)
        {
            m_Position += dt;
            float total = m_Loops < 0 ? float.MaxValue : m_Duration * m_Loops;
            if (m_Duration <= 0f || m_Position >= total - Epsilon)
            {
                JumpToEnd();
                return m_Duration <= 0f ? m_Position : Math.Max(m_Position - total, 0f);
            }
            int loop = (int)(m_Position / m_Duration);
            float t = (m_Position - loop * m_Duration) / m_Duration;
            Apply(loop, t);
            return -1f;
        }

        protected override void JumpToEnd()
        {
            int loops = m_Loops < 0 ? 1 : Math.Max(m_Loops, 1);
            Apply(loops - 1, 1f);
        }

        private void Apply(int loop, float t)
        {
            bool backwards = m_LoopType == LoopType.Yoyo && loop % 2 == 1;
            float eased = EaseCurve.Evaluate(m_Ease, backwards ? 1f - t : t);
            if (m_LoopType == LoopType.Incremental)
            {
                eased += loop;
            }
            UnityEngine.Vector3 a = m_StartValue;
            UnityEngine.Vector3 b = m_EndUsed;
            m_Setter(new UnityEngine.Vector3(a.x + (b.x - a.x) * eased, a.y + (b.y - a.y) * eased, a.z + (b.z - a.z) * eased));
        }
    }

    /// <summary>
    /// Plays its appended tweens one after another; its delay delays the whole.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();
        private int m_Current;
        private int m_LoopsDone;

        internal void Add(Tween tween)
        {
            if (tween == null)
            {
                return;
            }
            DOTween.Remove(tween);
            m_Tweens.Add(tween);
        }

        internal override bool HasTarget(object obj)
        {
            return base.HasTarget(obj) || m_Tweens.Exists(t => t.HasTarget(obj));
        }

        internal override bool TargetDestroyed()
        {
            return base.TargetDestroyed() || m_Tweens.Exists(t => t.IsActive() && t.TargetDestroyed());
        }

        internal override void Rewind()
        {
            base.Rewind();
            m_Current = 0;
            m_LoopsDone = 0;
            m_Tweens.ForEach(t => t.Rewind());
        }

        protected override void OnStart()
        {
        }

        /// <summary>
        /// The sequence's own ease is not applied here, so the children keep their own timing; in
        /// DOTween a sequence's ease reshapes the timing of the whole sequence.
        /// </summary>
        protected override float Play(float dt)
        {
            while (true)
            {
                while (m_Current < m_Tweens.Count)
                {
                    dt = m_Tweens[m_Current].Advance(dt);
                    if (dt < 0f || !IsActive())
                    {
                        return -1f;
                    }
                    m_Current++;
                }
                m_LoopsDone++;
                if (m_Loops >= 0 && m_LoopsDone >= m_Loops || m_Tweens.Count == 0)
                {
                    return dt;
                }
                // Each loop replays the children from the start whatever m_LoopType is, while in
                // DOTween a Yoyo sequence plays backwards on its odd loops.
                m_Current = 0;
                m_Tweens.ForEach(t => t.Rewind());
            }
        }

        protected override void JumpToEnd()
        {
            foreach (Tween tween in m_Tweens)
            {
                tween.Kill(true);
            }
        }
    }

    /// <summary>
    /// The ease formulas, for t from 0 to 1.
    /// </summary>
    internal static class EaseCurve
    {
        private const float Back = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1f + (Back + 1f) * (float)Math.Pow(t - 1f, 3) + Back * (float)Math.Pow(t - 1f, 2);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
