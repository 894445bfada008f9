using System.Collections.Generic;
using Assets.Scripts.Controllers.AssetBundles;
using Slots.GameFlow;

/// <summary>
/// Loads the scene's bundle and any extra bundles that still need loading, and goes on once all
/// of them are loaded.
/// </summary>
public class LoadAssetBundlesAction : ExecutingAction
{
    private readonly List<string> assetBundles = new List<string>();
    private readonly List<string> loadingBundles = new List<string>();
    private readonly ResourcesManager resourcesManager;

    public LoadAssetBundlesAction(Scene scene, ResourcesManager resourcesManager)
    {
        this.resourcesManager = resourcesManager;
        AddSceneBundle(scene);
    }

    /// <summary>
    /// assetBundles may be null when the game needs no bundle besides its scene's.
    /// </summary>
    public LoadAssetBundlesAction(Game game, string[] assetBundles, ResourcesManager resourcesManager)
    {
        this.resourcesManager = resourcesManager;
        AddSceneBundle(game.Scene);
        if (assetBundles != null)
        {
            this.assetBundles.AddRange(assetBundles);
        }
    }

    public override void Execute()
    {
        foreach (var assetBundle in assetBundles)
        {
            if (resourcesManager.IsAssetBundleNeedToBeLoaded(assetBundle))
            {
                loadingBundles.Add(assetBundle);
            }
        }
        if (loadingBundles.Count == 0)
        {
            InvokeNextActions();
            return;
        }
        resourcesManager.AssetBundleLoaded += ResourcesManager_AssetBundleLoaded;
        foreach (var assetBundle in loadingBundles.ToArray())
        {
            resourcesManager.LoadAssetBundle(assetBundle);
        }
    }

    private void AddSceneBundle(Scene scene)
    {
        if (scene.HasAssetBundleContainer)
        {
            assetBundles.Add(scene.AssetBundleContainer);
        }
    }

    private void ResourcesManager_AssetBundleLoaded(object sender, LoadAssetBundleEventArgs e)
    {
        loadingBundles.Remove(e.AssetBundleName);
        if (loadingBundles.Count == 0)
        {
            resourcesManager.AssetBundleLoaded -= ResourcesManager_AssetBundleLoaded;
            InvokeNextActions();
        }
    }
}
