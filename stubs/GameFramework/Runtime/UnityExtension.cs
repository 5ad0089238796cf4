// Replacement for the Game Framework's Unity extension methods (written from this project's calls): GameObject.GetOrAddComponent.
namespace UnityEngine
{
    /// <summary>
    /// Extension methods the framework adds to Unity types.
    /// </summary>
    public static class UnityExtension
    {
        /// <summary>
        /// The T on the object, added first when there is none.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }

            return component;
        }
    }
}
