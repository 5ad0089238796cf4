// Stand-in for Unity's player loop (not the real engine): the host drives frames, clicks and quitting through Engine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only (Unity has no such class): the scene, the frame loop and its hooks.
    /// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause,
    /// OnApplicationQuit) are found by name on every Behaviour; an exception in one is logged, as Unity does.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> m_Roots = new List<GameObject>();
        private static readonly List<Behaviour> m_Behaviours = new List<Behaviour>();
        private static readonly List<Object> m_PendingDestroy = new List<Object>();
        private static readonly ConcurrentQueue<Action> m_QueuedLogs = new ConcurrentQueue<Action>();
        private static int m_MainThread = Environment.CurrentManagedThreadId;
        private static int m_AssetBuilds;
        private static bool m_LoadScene;

        /// <summary>
        /// Called after a SceneManager.LoadScene has cleared the scene (the host builds the scene again).
        /// </summary>
        public static Action SceneLoader { get; set; }

        /// <summary>
        /// Raised for every component added by AddComponent, after the prefab rule filled it and before Awake.
        /// </summary>
        public static Action<Component> ComponentBuilt { get; set; }

        /// <summary>
        /// Set by Application.Quit; the host then calls Quit.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public static string PersistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");

        internal static bool BuildingAsset
        {
            get { return m_AssetBuilds > 0; }
        }

        /// <summary>
        /// One frame: queued off-thread logs; Start for behaviours not yet started; Update; coroutines and due
        /// Invokes; LateUpdate; then the pending Destroy calls and a pending LoadScene.
        /// </summary>
        public static void Step(float deltaTime)
        {
            MarkMainThread();
            Time.Advance(deltaTime);
            while (m_QueuedLogs.TryDequeue(out Action log))
            {
                log();
            }

            bool started = true;
            while (started)
            {
                started = false;
                foreach (Behaviour behaviour in m_Behaviours.ToArray())
                {
                    if (!behaviour.m_Started && IsRunning(behaviour))
                    {
                        behaviour.m_Started = true;
                        Messages.Send(behaviour, "Start");
                        started = true;
                    }
                }
            }

            SendToStarted("Update");
            Scheduler.Tick();
            SendToStarted("LateUpdate");
            FinishFrame();
        }

        /// <summary>
        /// Ends the game as Unity does: OnApplicationPause(true) and OnApplicationQuit to every active behaviour,
        /// then every object is destroyed (OnDisable, OnDestroy) and the scene and clock start afresh.
        /// </summary>
        public static void Quit()
        {
            MarkMainThread();
            Behaviour[] active = m_Behaviours.FindAll(b => !b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy).ToArray();
            foreach (Behaviour behaviour in active)
            {
                Messages.Send(behaviour, "OnApplicationPause", true);
            }

            foreach (Behaviour behaviour in active)
            {
                Messages.Send(behaviour, "OnApplicationQuit");
            }

            m_PendingDestroy.AddRange(m_Roots);
            ProcessDestroys();
            m_Roots.Clear();
            m_Behaviours.Clear();
            Scheduler.Clear();
            m_LoadScene = false;
            QuitRequested = false;
            Time.Reset();
        }

        /// <summary>
        /// A pointer click as Unity's EventSystem delivers it: for Down, Up and Click in turn, the first object
        /// from target upwards with an enabled handler gets the call on each such handler it has.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }

            PointerEventData eventData = new PointerEventData();
            Deliver<IPointerDownHandler>(target, handler => handler.OnPointerDown(eventData));
            Deliver<IPointerUpHandler>(target, handler => handler.OnPointerUp(eventData));
            Deliver<IPointerClickHandler>(target, handler => handler.OnPointerClick(eventData));
        }

        /// <summary>
        /// A prefab asset named name, outside the scene and given no messages, holding a componentType
        /// built by the prefab rule (see PrefabBuilder). Object.Instantiate makes scene copies of it.
        /// </summary>
        public static GameObject BuildPrefab(Type componentType, string name)
        {
            m_AssetBuilds++;
            try
            {
                GameObject prefab = new GameObject(name);
                prefab.AddComponent(componentType);
                return prefab;
            }
            finally
            {
                m_AssetBuilds--;
            }
        }

        internal static void MarkMainThread()
        {
            m_MainThread = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Raises the log on the main thread now, or queues it for the next Step when called from another thread.
        /// </summary>
        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (Environment.CurrentManagedThreadId == m_MainThread)
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            else
            {
                m_QueuedLogs.Enqueue(() => Application.RaiseLog(condition, stackTrace, type));
            }
        }

        internal static void AddRoot(GameObject go)
        {
            m_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            m_Roots.Remove(go);
        }

        internal static void Register(Behaviour behaviour)
        {
            m_Behaviours.Add(behaviour);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!m_PendingDestroy.Contains(obj))
            {
                m_PendingDestroy.Add(obj);
            }
        }

        internal static void RequestLoadScene()
        {
            m_LoadScene = true;
        }

        /// <summary>
        /// Awake if never awoken, then OnEnable if enabled and not yet told.
        /// </summary>
        internal static void Wake(Behaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Messages.Send(behaviour, "Awake");
            }

            if (behaviour.enabled && !behaviour.m_EnableNotified && !behaviour.m_Destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.m_EnableNotified = true;
                Messages.Send(behaviour, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy)
            {
                return;
            }

            if (behaviour.enabled)
            {
                Wake(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        /// <summary>
        /// The object became active in the hierarchy: wake its behaviours, then its active children's.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                if (component is Behaviour behaviour && !behaviour.m_Destroyed && go.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }

            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>
        /// The object became inactive in the hierarchy: OnDisable and stopped coroutines, children too.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    Disable(behaviour);
                    if (behaviour is MonoBehaviour script)
                    {
                        Scheduler.StopAll(script);
                    }
                }
            }

            foreach (Transform child in go.transform.Children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        private static void Disable(Behaviour behaviour)
        {
            if (behaviour.m_EnableNotified)
            {
                behaviour.m_EnableNotified = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Awoken && behaviour.isActiveAndEnabled;
        }

        private static void SendToStarted(string message)
        {
            foreach (Behaviour behaviour in m_Behaviours.ToArray())
            {
                if (behaviour.m_Started && IsRunning(behaviour))
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        private static void Deliver<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component component in t.gameObject.Components)
                {
                    if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                    {
                        handlers.Add(handler);
                    }
                }

                if (handlers.Count > 0)
                {
                    foreach (T handler in handlers)
                    {
                        try
                        {
                            call(handler);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }

                    return;
                }
            }
        }

        private static void FinishFrame()
        {
            ProcessDestroys();
            if (m_LoadScene)
            {
                m_LoadScene = false;
                m_PendingDestroy.AddRange(m_Roots.FindAll(root => !root.m_DontDestroyOnLoad));
                ProcessDestroys();
                SceneLoader?.Invoke();
            }
        }

        private static void ProcessDestroys()
        {
            while (m_PendingDestroy.Count > 0)
            {
                Object[] batch = m_PendingDestroy.ToArray();
                m_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }

            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed (" + obj.name + ").");
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour)
                {
                    Disable(behaviour);
                    EndBehaviour(behaviour);
                }

                component.gameObject.Components.Remove(component);
                component.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>
        /// OnDisable (if it was active), OnDestroy on the awoken behaviours, then out of the hierarchy.
        /// </summary>
        private static void DestroyGameObject(GameObject go)
        {
            Deactivate(go);
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject member in all)
            {
                foreach (Component component in member.Components.ToArray())
                {
                    if (component is Behaviour behaviour && !behaviour.m_Destroyed)
                    {
                        EndBehaviour(behaviour);
                    }
                }
            }

            go.transform.Detach();
            foreach (GameObject member in all)
            {
                member.m_Destroyed = true;
                foreach (Component component in member.Components)
                {
                    component.m_Destroyed = true;
                }
            }
        }

        private static void EndBehaviour(Behaviour behaviour)
        {
            if (behaviour.m_Awoken)
            {
                Messages.Send(behaviour, "OnDestroy");
            }

            if (behaviour is MonoBehaviour script)
            {
                Scheduler.Forget(script);
            }

            m_Behaviours.Remove(behaviour);
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                CollectTree(child.gameObject, all);
            }
        }
    }

    /// <summary>
    /// Finds Unity's messages by name: any accessibility, walking the base classes, the most derived
    /// declaration wins (a virtual one is called once, by virtual dispatch). Cached per type.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> m_Cache = new Dictionary<(Type, string), MethodInfo>();

        public static void Send(Behaviour target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args);
            if (method != null)
            {
                Call(target, method, args);
            }
        }

        /// <summary>
        /// The method named name whose parameters take args (each message name has one signature).
        /// </summary>
        public static MethodInfo Find(Type type, string name, object[] args)
        {
            (Type, string) key = (type, name);
            if (!m_Cache.TryGetValue(key, out MethodInfo method))
            {
                Type[] parameterTypes = Array.ConvertAll(args, arg => arg.GetType());
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, Flags, null, parameterTypes, null);
                }

                m_Cache[key] = method;
            }

            return method;
        }

        /// <summary>
        /// Calls the method; an exception it throws is logged (Debug.LogException), not passed on.
        /// </summary>
        public static void Call(Behaviour target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
