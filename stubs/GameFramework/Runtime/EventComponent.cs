// Replacement for UnityGameFramework.Runtime.EventComponent (written from this project's calls): the event pool.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Handlers subscribe by event id. Fire queues an event until this component's next Update, which
    /// dispatches the events queued before it in order. Each dispatch runs over a copy of the handler list
    /// (handlers may subscribe and unsubscribe meanwhile) and then releases the event to the ReferencePool.
    /// </summary>
    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, List<EventHandler<GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<GameEventArgs>>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Event handler is invalid.");
            }

            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers))
            {
                handlers = new List<EventHandler<GameEventArgs>>();
                m_Handlers.Add(id, handlers);
            }

            handlers.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            List<EventHandler<GameEventArgs>> handlers;
            if (handler != null && m_Handlers.TryGetValue(id, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Fire(object sender, GameEventArgs e)
        {
            if (e == null)
            {
                throw new GameFrameworkException("Event is invalid.");
            }

            lock (m_Events)
            {
                m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
            }
        }

        private void Update()
        {
            int count;
            lock (m_Events)
            {
                count = m_Events.Count;
            }

            while (count-- > 0)
            {
                KeyValuePair<object, GameEventArgs> item;
                lock (m_Events)
                {
                    item = m_Events.Dequeue();
                }

                HandleEvent(item.Key, item.Value);
            }
        }

        private void HandleEvent(object sender, GameEventArgs e)
        {
            List<EventHandler<GameEventArgs>> handlers;
            if (m_Handlers.TryGetValue(e.Id, out handlers))
            {
                foreach (EventHandler<GameEventArgs> handler in handlers.ToArray())
                {
                    handler(sender, e);
                }
            }

            ReferencePool.Release(e);
        }
    }
}
