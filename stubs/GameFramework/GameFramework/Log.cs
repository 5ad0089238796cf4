// Replacement for the Game Framework's log facade (written from this project's calls): GameFramework.Log, handed to UnityEngine.Debug.
namespace GameFramework
{
    /// <summary>
    /// Log entry points of the framework. Info goes to Debug.Log, Warning to Debug.LogWarning,
    /// Error to Debug.LogError.
    /// </summary>
    public static class Log
    {
        public static void Info(string message)
        {
            global::UnityEngine.Debug.Log(message);
        }

        public static void Warning(string message)
        {
            global::UnityEngine.Debug.LogWarning(message);
        }

        public static void Error(string message)
        {
            global::UnityEngine.Debug.LogError(message);
        }
    }
}
