namespace Assets.Scripts.Controllers.AssetBundles
{
    /// <summary>
    /// One bundle; Preload marks a bundle that must be downloaded before it can be used.
    /// </summary>
    public class AssetBundleConfig
    {
        public string Name { get; set; }

        public bool Preload { get; set; }
    }
}
