// Stand-in for Unity's UnityEngine.Events (not the real engine): listener lists invoked in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener without arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// An event without arguments; Invoke calls the listeners present when it starts, in the order added.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }

    /// <summary>
    /// An event with one argument; Invoke calls the listeners present when it starts, in the order added.
    /// </summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
