// Replacement for the Game Framework's event argument base (written from this project's calls): GameFrameworkEventArgs.
using System;

namespace GameFramework
{
    /// <summary>
    /// Base of every framework event argument; pooled through ReferencePool.
    /// </summary>
    public abstract class GameFrameworkEventArgs : EventArgs, IReference
    {
        public abstract void Clear();
    }
}
