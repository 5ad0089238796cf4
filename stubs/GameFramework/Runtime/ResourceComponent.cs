// Replacement for UnityGameFramework.Runtime.ResourceComponent (written from this project's calls): synchronous asset loading with built stand-ins.
using System.IO;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Loads at once: a .png/.jpg name gives a blank Sprite named after the asset; any other name gives the
    /// prefab the engine stand-in builds for the component class of that name (see AssetLoader).
    /// </summary>
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            if (string.IsNullOrEmpty(assetName) || loadAssetCallbacks == null)
            {
                throw new GameFrameworkException("Asset name or load asset callbacks is invalid.");
            }

            string extension = Path.GetExtension(assetName).ToLowerInvariant();
            Object asset = extension == ".png" || extension == ".jpg" ? new Sprite { name = assetName } : (Object)AssetLoader.GetPrefab(assetName);
            if (asset != null)
            {
                loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, 0f, userData);
                return;
            }

            string errorMessage = "Asset '" + assetName + "' does not name a component class.";
            if (loadAssetCallbacks.LoadAssetFailureCallback == null)
            {
                Log.Warning(errorMessage);
                return;
            }

            loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.NotExist, errorMessage, userData);
        }
    }
}
