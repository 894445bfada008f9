using System.Collections.Generic;

namespace Assets.Scripts.Controllers.AssetBundles
{
    /// <summary>
    /// The bundles the game knows, as read from the AssetBundlesConfig JSON.
    /// </summary>
    public class AssetBundlesConfigData
    {
        public List<AssetBundleConfig> AssetBundles { get; set; }
    }
}
