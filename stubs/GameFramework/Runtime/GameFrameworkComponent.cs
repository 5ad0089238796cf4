// Replacement for UnityGameFramework.Runtime.GameFrameworkComponent (written from this project's calls): the base of the framework's components.
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A framework component: registers itself with GameEntry in Awake so GameEntry.GetComponent finds it.
    /// </summary>
    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }
}
