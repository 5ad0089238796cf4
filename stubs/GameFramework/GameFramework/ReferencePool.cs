// Replacement for the Game Framework's reference pool (written from this project's calls): IReference, ReferencePool.
using System;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// An object that the reference pool can reuse. Clear empties it before it goes back to the pool.
    /// </summary>
    public interface IReference
    {
        void Clear();
    }

    /// <summary>
    /// Pools of reusable references, one pool per type. Acquire takes a cleared instance (or makes one),
    /// Release clears an instance and keeps it for the next Acquire of its type.
    /// </summary>
    public static class ReferencePool
    {
        private static readonly Dictionary<Type, Stack<IReference>> s_Pools = new Dictionary<Type, Stack<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new()
        {
            lock (s_Pools)
            {
                Stack<IReference> pool;
                if (s_Pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
                {
                    return (T)pool.Pop();
                }
            }

            return new T();
        }

        public static void Release(IReference reference)
        {
            if (reference == null)
            {
                throw new GameFrameworkException("Reference is invalid.");
            }

            reference.Clear();
            lock (s_Pools)
            {
                Stack<IReference> pool;
                if (!s_Pools.TryGetValue(reference.GetType(), out pool))
                {
                    pool = new Stack<IReference>();
                    s_Pools.Add(reference.GetType(), pool);
                }

                if (!pool.Contains(reference))
                {
                    pool.Push(reference);
                }
            }
        }
    }
}
