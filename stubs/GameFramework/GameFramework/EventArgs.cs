// Replacement for the Game Framework's event argument types (written from this project's calls): BaseEventArgs, GameEventArgs.
namespace GameFramework.Event
{
    /// <summary>
    /// An event argument with the id its handlers subscribe under.
    /// </summary>
    public abstract class BaseEventArgs : GameFrameworkEventArgs
    {
        public abstract int Id
        {
            get;
        }
    }

    /// <summary>
    /// Base of the game's events, fired through the EventComponent.
    /// </summary>
    public abstract class GameEventArgs : BaseEventArgs
    {
    }
}
