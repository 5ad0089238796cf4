// Stand-in for Unity's UnityEngine.GameObject (not the real engine): components, activation, component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene (or of a prefab asset, which gets no messages). It always has a RectTransform
    /// as its first component. Activation wakes its behaviours (Awake once, then OnEnable); deactivation
    /// sends OnDisable and stops their coroutines.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> m_Components = new List<Component>();
        private readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAssetRoot;
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A new active scene root; while Engine.BuildPrefab runs, a detached object of the asset instead.
        /// </summary>
        public GameObject(string name) : this(name, Engine.BuildingAsset)
        {
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_IsAssetRoot = detached;
            Engine.MarkMainThread();
            if (!detached)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>
        /// Active itself and all its parents, and in the scene (a prefab asset is never active in hierarchy).
        /// </summary>
        public bool activeInHierarchy
        {
            get { return !Root.m_IsAssetRoot && ActiveInTree; }
        }

        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = m_Transform;
                while (t.parent != null)
                {
                    t = t.parent;
                }

                return t.gameObject;
            }
        }

        internal List<Component> Components
        {
            get { return m_Components; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }

            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (isActive && !wasActive)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !isActive)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component, fills its serialized fields by the prefab rule, raises Engine.ComponentBuilt,
        /// then (on an active scene object) calls Awake and OnEnable.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return m_Transform;
            }

            Component component = AddComponentRaw(type);
            PrefabBuilder.Fill(component);
            Engine.ComponentBuilt?.Invoke(component);
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }

            return component;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                throw new ArgumentException("Cannot add a component of type " + type.FullName + ".");
            }

            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is Behaviour behaviour)
            {
                Engine.Register(behaviour);
            }

            return component;
        }

        /// <summary>
        /// The first component that is a T (T may be an interface or an abstract base), or null.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    return match;
                }
            }

            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        /// <summary>
        /// This object first, then its children depth-first in sibling order; active objects only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return ActiveInTree ? FindInChildren<T>(this) : default(T);
        }

        private static T FindInChildren<T>(GameObject go)
        {
            T match = go.GetComponent<T>();
            if (match != null)
            {
                return match;
            }

            foreach (Transform child in go.m_Transform.Children)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    match = FindInChildren<T>(child.gameObject);
                    if (match != null)
                    {
                        return match;
                    }
                }
            }

            return default(T);
        }
    }
}
