// Replacement for small Game Framework types (written from this project's calls): IUIGroup, Language, and IObjectPoolManager (only so that `using GameFramework.ObjectPool` compiles).
namespace GameFramework.UI
{
    /// <summary>
    /// A group of UI forms; a group of greater depth shows above one of lesser depth.
    /// </summary>
    public interface IUIGroup
    {
        string Name
        {
            get;
        }

        int Depth
        {
            get;
        }
    }
}

namespace GameFramework.Localization
{
    /// <summary>
    /// The languages the localization component can be set to.
    /// </summary>
    public enum Language
    {
        Unspecified,
        English,
        ChineseSimplified,
    }
}

namespace GameFramework.ObjectPool
{
    /// <summary>
    /// Placeholder: the game imports this namespace but calls nothing in it.
    /// </summary>
    public interface IObjectPoolManager
    {
    }
}
