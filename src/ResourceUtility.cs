using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Loads UI items and sprites through the resource component.
    /// </summary>
    public static class ResourceUtility
    {
        /// <summary>
        /// Loads the item asset and hands a new instance of it, with userData, to callback. The
        /// instance is a scene root; the callback parents it.
        /// </summary>
        public static void LoadUIItem(string assetName, GameFrameworkAction<GameObject, object> callback, object userData)
        {
            GameEntry.Resource.LoadAsset(assetName, new LoadAssetCallbacks(
                (loadedAssetName, asset, duration, loadUserData) =>
                {
                    GameObject go = UnityEngine.Object.Instantiate((GameObject)asset);
                    if (callback != null)
                    {
                        callback(go, loadUserData);
                    }
                },
                OnLoadAssetFailure), userData);
        }

        /// <summary>
        /// Puts the sprite at path on image, sized to the sprite when setNativeSize.
        /// </summary>
        public static void LoadUISprite(string path, Image image, bool setNativeSize = false)
        {
            GameEntry.Resource.LoadAsset(path, new LoadAssetCallbacks(
                (loadedAssetName, asset, duration, loadUserData) =>
                {
                    if (image == null)
                    {
                        return;
                    }

                    image.sprite = (Sprite)asset;
                    if (setNativeSize)
                    {
                        image.SetNativeSize();
                    }
                },
                OnLoadAssetFailure));
        }

        private static void OnLoadAssetFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            Log.Warning(string.Format("Can not load asset '{0}' ({1}): {2}", assetName, status, errorMessage));
        }
    }
}
