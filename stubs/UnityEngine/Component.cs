// Stand-in for Unity's UnityEngine.Component and Transform (not the real engine): hierarchy and local values, no world space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject. Its name is the GameObject's name.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : string.Empty; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    /// <summary>
    /// Place in the hierarchy: parent and children in sibling order (enumerating yields the children).
    /// Positions are local only; SetParent keeps the local values whatever worldPositionStays says.
    /// Reparenting that changes whether the object is active in the hierarchy sends the activation messages.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        private Vector3 m_LocalEulerAngles;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        internal List<Transform> Children
        {
            get { return m_Children; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this object under parent as its last child (null: a scene root).
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }

            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of its own descendant.");
                    return;
                }
            }

            bool wasActive = gameObject.activeInHierarchy;
            Attach(parent);
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Engine.Activate(gameObject);
            }
            else if (wasActive && !isActive)
            {
                Engine.Deactivate(gameObject);
            }
        }

        /// <summary>
        /// Hierarchy change without messages. Null makes the object a scene root.
        /// </summary>
        internal void Attach(Transform parent)
        {
            Detach();
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            else
            {
                gameObject.m_IsAssetRoot = false;
                Engine.AddRoot(gameObject);
            }
        }

        /// <summary>
        /// Takes the object out of its parent (or the scene's roots); it is left a detached root.
        /// </summary>
        internal void Detach()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }

            gameObject.m_IsAssetRoot = true;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Every GameObject's transform. Anchors and pivot are taken as centred, so anchoredPosition is the x and y
    /// of localPosition.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
