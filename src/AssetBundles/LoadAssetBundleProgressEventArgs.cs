using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
    public class LoadAssetBundleProgressEventArgs : EventArgs
    {
        public LoadAssetBundleProgressEventArgs(string assetBundleName, float progress)
        {
            AssetBundleName = assetBundleName;
            Progress = progress;
        }

        public string AssetBundleName { get; private set; }

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        public float Progress { get; private set; }
    }
}
