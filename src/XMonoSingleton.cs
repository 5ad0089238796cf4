using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// A component with one instance for the whole run: Instance makes it, on a GameObject named
    /// after the type that survives scene loads, the first time it is asked for (and again after
    /// that object was destroyed).
    /// </summary>
    public class XMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }

                return s_Instance;
            }
        }
    }
}
