// Replacement for the Game Framework's asset loading callbacks (written from this project's calls): LoadAssetCallbacks and its delegates.
namespace GameFramework.Resource
{
    /// <summary>
    /// Called with the loaded asset.
    /// </summary>
    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    /// <summary>
    /// Called when an asset cannot be loaded.
    /// </summary>
    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    /// <summary>
    /// Why a load failed.
    /// </summary>
    public enum LoadResourceStatus
    {
        Success,
        NotExist,
        NotReady,
        DependencyError,
        TypeError,
        AssetError,
    }

    /// <summary>
    /// The callbacks of one LoadAsset call.
    /// </summary>
    public class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback = null)
        {
            if (loadAssetSuccessCallback == null)
            {
                throw new GameFrameworkException("Load asset success callback is invalid.");
            }

            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback
        {
            get;
            private set;
        }

        public LoadAssetFailureCallback LoadAssetFailureCallback
        {
            get;
            private set;
        }
    }
}
