// Replacement for UnityGameFramework.Runtime.GameEntry (written from this project's calls): the component registry and Shutdown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// What GameEntry.Shutdown does after tearing the framework down.
    /// </summary>
    public enum ShutdownType
    {
        None,
        Restart,
        Quit,
    }

    /// <summary>
    /// The registry of framework components. Each component registers itself in Awake; a newer one of the
    /// same type replaces the older, and destroyed ones are dropped, so a rebuilt scene starts afresh.
    /// </summary>
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            return (T)GetComponent(typeof(T));
        }

        public static GameFrameworkComponent GetComponent(Type type)
        {
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component != null && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        public static void RegisterComponent(GameFrameworkComponent gameFrameworkComponent)
        {
            if (gameFrameworkComponent == null)
            {
                global::GameFramework.Log.Error("Game Framework component is invalid.");
                return;
            }

            Type type = gameFrameworkComponent.GetType();
            s_Components.RemoveAll(component => component == null || component.GetType() == type);
            s_Components.Add(gameFrameworkComponent);
        }

        /// <summary>
        /// Closes every open UI form, destroys the objects of the registered components and empties the
        /// registry; then reloads scene 0 (Restart) or quits the application (Quit).
        /// </summary>
        public static void Shutdown(ShutdownType shutdownType)
        {
            UIComponent ui = GetComponent<UIComponent>();
            if (ui != null)
            {
                ui.CloseAllLoadedUIForms();
            }

            HashSet<GameObject> destroyed = new HashSet<GameObject>();
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component != null && destroyed.Add(component.gameObject))
                {
                    UnityEngine.Object.Destroy(component.gameObject);
                }
            }

            s_Components.Clear();
            if (shutdownType == ShutdownType.Restart)
            {
                SceneManager.LoadScene(0);
            }
            else if (shutdownType == ShutdownType.Quit)
            {
                Application.Quit();
            }
        }
    }
}
