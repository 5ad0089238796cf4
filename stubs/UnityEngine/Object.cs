// Stand-in for Unity's UnityEngine.Object (not the real engine): names, Instantiate, Destroy at end of frame, fake null.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object equals null and is false in a condition,
    /// as in Unity; otherwise equality is by reference.
    /// </summary>
    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// A scene copy of a GameObject or Component (its whole hierarchy), or a copy of an asset such as a Sprite.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)PrefabBuilder.Copy(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)PrefabBuilder.Copy(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return PrefabBuilder.Copy(original, null);
        }

        /// <summary>
        /// Destroyed at the end of the frame (Engine.Step); until then the object still works.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.ScheduleDestroy(obj);
            }
        }

        /// <summary>
        /// Marks the root of the target's hierarchy to survive SceneManager.LoadScene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.Root.m_DontDestroyOnLoad = true;
            }
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object CloneAsset()
        {
            Object clone = (Object)MemberwiseClone();
            clone.m_Destroyed = false;
            return clone;
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_Destroyed;
        }
    }

    /// <summary>
    /// Marks a non-public field that Unity serializes (copied by Instantiate, filled by the prefab rule).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Inspector heading; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
            this.header = header;
        }

        public readonly string header;
    }
}
