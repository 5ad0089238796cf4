// Replacement for the Game Framework's log facade (written from this project's calls): GameFramework.Log, handed to UnityEngine.Debug.
namespace GameFramework
{
    /// <summary>
    /// Log entry points of the framework. Debug and Info go to Debug.Log, Warning to Debug.LogWarning,
    /// Error and Fatal to Debug.LogError.
    /// </summary>
    public static class Log
    {
        public static void Debug(string message)
        {
            global::UnityEngine.Debug.Log(message);
        }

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

        public static void Fatal(string message)
        {
            global::UnityEngine.Debug.LogError(message);
        }
    }
}
