using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
    public class LoadAssetBundleEventArgs : EventArgs
    {
        public LoadAssetBundleEventArgs(string assetBundleName)
        {
            AssetBundleName = assetBundleName;
        }

        public string AssetBundleName { get; private set; }
    }
}
