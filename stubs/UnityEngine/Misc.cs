// Stand-in for Unity's small engine services (not the real engine): Time, Application, Debug, assets, scenes, enums.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The clock of Engine.Step. There is no time scale, so scaled and unscaled times agree (a run does
    /// not depend on the wall clock).
    /// </summary>
    public static class Time
    {
        internal static double m_Now;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            m_Now += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            m_Now = 0;
            frameCount = 0;
        }
    }

    /// <summary>
    /// The kind of a log message.
    /// </summary>
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>
    /// A listener of Application.logMessageReceived.
    /// </summary>
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    /// <summary>
    /// The application: save folder, quitting, log messages.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Every Debug message, on the main thread. With no listener, errors and exceptions go to standard error.
        /// </summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Engine.PersistentDataPath; the folder is created if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        /// <summary>
        /// Only asks: sets Engine.QuitRequested; the host then calls Engine.Quit.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
            else if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                Console.Error.WriteLine(type + ": " + condition + Environment.NewLine + stackTrace);
            }
        }
    }

    /// <summary>
    /// Logging into Application.logMessageReceived (from another thread: raised at the next Engine.Step).
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(Describe(message), string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Engine.Log(Describe(message), string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Engine.Log(Describe(message), string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Engine.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        private static string Describe(object message)
        {
            return message != null ? message.ToString() : "Null";
        }
    }

    /// <summary>
    /// A sprite asset; here a blank placeholder that only has a name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A material asset; here a blank placeholder that only has a name.
    /// </summary>
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source != null ? source.name : string.Empty;
        }
    }

    /// <summary>
    /// A camera; renders nothing.
    /// </summary>
    public class Camera : Behaviour
    {
    }

    /// <summary>
    /// Screen-space helpers; there is no screen, so no point is inside a rectangle.
    /// </summary>
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene loading: the one scene is cleared and rebuilt by Engine.SceneLoader.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame destroys every root object not marked DontDestroyOnLoad, then calls
        /// Engine.SceneLoader.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoadScene();
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Stencil operation (only passed along here).
    /// </summary>
    public enum StencilOp
    {
        Keep,
        Zero,
        Replace,
        IncrementSaturate,
        DecrementSaturate,
        Invert,
        IncrementWrap,
        DecrementWrap,
    }

    /// <summary>
    /// Depth/stencil comparison (only passed along here).
    /// </summary>
    public enum CompareFunction
    {
        Disabled,
        Never,
        Less,
        Equal,
        LessEqual,
        Greater,
        NotEqual,
        GreaterEqual,
        Always,
    }

    /// <summary>
    /// Colour channels a shader writes (only passed along here).
    /// </summary>
    [Flags]
    public enum ColorWriteMask
    {
        Alpha = 1,
        Blue = 2,
        Green = 4,
        Red = 8,
        All = 15,
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// Placeholder so that the game's using directive compiles; nothing uses it.
    /// </summary>
    public class UnityWebRequest
    {
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Placeholder so that the game's using directive compiles; nothing uses it.
    /// </summary>
    public static class Assert
    {
    }
}
