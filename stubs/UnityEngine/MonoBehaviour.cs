// Stand-in for Unity's Behaviour, MonoBehaviour and coroutines (not the real engine): run by Engine.Step over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled and disabled; it receives Unity's messages (see Engine).
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableNotified;

        /// <summary>
        /// Changing it on an active object sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the game's scripts: coroutines and Invoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; it is resumed by Engine.Step. Refused (null) on an
        /// inactive object, as in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine);
        }

        /// <summary>
        /// Calls the parameterless method of that name (any accessibility) after time seconds of game time
        /// (at the earliest the next frame). As in Unity, deactivating the object does not cancel it; Destroy does.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Scheduler.Invoke(this, methodName, time);
        }

        /// <summary>
        /// Cancels every pending Invoke call of this behaviour.
        /// </summary>
        public void CancelInvoke()
        {
            Scheduler.CancelInvoke(this);
        }
    }

    /// <summary>
    /// Base of what a coroutine may yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    /// <summary>
    /// Resumes the coroutine once that much game time has passed (at the earliest the next frame).
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// The coroutines and pending Invoke calls, resumed once a frame after Update.
    /// </summary>
    internal static class Scheduler
    {
        private const double Epsilon = 1e-5;
        private static readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> m_Invokes = new List<InvokeCall>();

        private sealed class InvokeCall
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Due;
            public int Frame;
        }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }

            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }

            Coroutine coroutine = new Coroutine(owner, routine);
            m_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in m_Coroutines)
            {
                if (coroutine.m_Owner == owner)
                {
                    coroutine.m_Done = true;
                }
            }
        }

        public static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo method = Messages.Find(owner.GetType(), methodName, Array.Empty<object>());
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }

            m_Invokes.Add(new InvokeCall { Owner = owner, Method = method, Due = Time.m_Now + time, Frame = Time.frameCount });
        }

        public static void CancelInvoke(MonoBehaviour owner)
        {
            m_Invokes.RemoveAll(call => call.Owner == owner);
        }

        /// <summary>
        /// Stops everything of a destroyed behaviour.
        /// </summary>
        public static void Forget(MonoBehaviour owner)
        {
            StopAll(owner);
            CancelInvoke(owner);
        }

        public static void Clear()
        {
            m_Coroutines.Clear();
            m_Invokes.Clear();
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over (in start order), then makes the due Invoke calls (by due time).
        /// </summary>
        public static void Tick()
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && IsReady(coroutine))
                {
                    Advance(coroutine);
                }
            }

            m_Coroutines.RemoveAll(coroutine => coroutine.m_Done);

            List<InvokeCall> due = m_Invokes.Where(call => call.Frame < Time.frameCount && Time.m_Now >= call.Due - Epsilon)
                .OrderBy(call => call.Due).ToList();
            foreach (InvokeCall call in due)
            {
                if (m_Invokes.Remove(call) && !call.Owner.m_Destroyed)
                {
                    Messages.Call(call.Owner, call.Method, null);
                }
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            return coroutine.m_WaitFrame < Time.frameCount
                && Time.m_Now >= coroutine.m_WaitUntil - Epsilon
                && (coroutine.m_WaitFor == null || coroutine.m_WaitFor.m_Done);
        }

        /// <summary>
        /// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds some time, a Coroutine
        /// its end; a yielded IEnumerator runs nested at once. An exception is logged and ends it.
        /// </summary>
        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.m_Done)
            {
                IEnumerator top = coroutine.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.m_Done = true;
                    return;
                }

                if (coroutine.m_Done)
                {
                    return;
                }

                if (!more)
                {
                    coroutine.m_Stack.Pop();
                    coroutine.m_Done = coroutine.m_Stack.Count == 0;
                    continue;
                }

                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.m_Stack.Push(nested);
                    continue;
                }

                WaitForSeconds wait = current as WaitForSeconds;
                coroutine.m_WaitFrame = Time.frameCount;
                coroutine.m_WaitUntil = wait != null ? Time.m_Now + wait.m_Seconds : 0;
                coroutine.m_WaitFor = current as Coroutine;
                return;
            }
        }
    }
}
