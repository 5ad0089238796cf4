// Replacement for the Game Framework's callback delegates (written from this project's calls): GameFrameworkAction and its generic forms.
namespace GameFramework
{
    /// <summary>
    /// A callback without arguments.
    /// </summary>
    public delegate void GameFrameworkAction();

    /// <summary>
    /// A callback with one argument.
    /// </summary>
    public delegate void GameFrameworkAction<T>(T obj);

    /// <summary>
    /// A callback with two arguments.
    /// </summary>
    public delegate void GameFrameworkAction<T1, T2>(T1 arg1, T2 arg2);
}
