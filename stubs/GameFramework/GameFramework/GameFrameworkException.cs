// Replacement for the Game Framework's exception type (written from this project's calls): GameFrameworkException.
using System;

namespace GameFramework
{
    /// <summary>
    /// The exception the framework throws on misuse (unknown UI group, missing JSON helper, and the like).
    /// </summary>
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException()
        {
        }

        public GameFrameworkException(string message)
            : base(message)
        {
        }

        public GameFrameworkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
