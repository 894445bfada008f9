using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers.AssetBundles;
using UnityEngine;

/// <summary>
/// Loads the configured asset bundles from the streaming assets folder, keeps the loaded ones, and
/// finds assets in them.
/// </summary>
public class AssetsBundlesManager : MonoBehaviour
{
    private readonly Dictionary<string, AssetBundleConfig> configs = new Dictionary<string, AssetBundleConfig>();
    private readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
    private readonly List<string> loadingBundles = new List<string>();

    public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress;

    public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded;

    public void Initialize(AssetBundlesConfigData config)
    {
        configs.Clear();
        foreach (var assetBundle in config.AssetBundles)
        {
            configs[assetBundle.Name] = assetBundle;
        }
    }

    /// <summary>
    /// True for a configured bundle that is neither loaded nor loading.
    /// </summary>
    public bool IsAssetBundleNeedToBeLoaded(string assetBundleName)
    {
        return configs.ContainsKey(assetBundleName)
            && !loadedBundles.ContainsKey(assetBundleName)
            && !loadingBundles.Contains(assetBundleName);
    }

    /// <summary>
    /// A bundle to preload has to be downloaded before use, and nothing here downloads one, so
    /// callers leave such bundles alone.
    /// </summary>
    public bool IsNeedToPreloadAssetBundle(string assetBundleName)
    {
        AssetBundleConfig config;
        return configs.TryGetValue(assetBundleName, out config) && config.Preload;
    }

    /// <summary>
    /// Ignored unless the bundle needs to be loaded; AssetBundleLoaded is raised once it is.
    /// </summary>
    public void LoadAssetBundle(string assetBundleName)
    {
        if (IsAssetBundleNeedToBeLoaded(assetBundleName))
        {
            loadingBundles.Add(assetBundleName);
            StartCoroutine(LoadAssetBundleCoroutine(assetBundleName));
        }
    }

    /// <summary>
    /// Returns null when no loaded bundle has the asset.
    /// </summary>
    public AssetBundleRequest LoadAssetFromAssetBundleAsync(string assetName, Type type)
    {
        foreach (var assetBundle in loadedBundles.Values)
        {
            if (assetBundle.Contains(assetName))
            {
                return assetBundle.LoadAsync(assetName, type);
            }
        }
        return null;
    }

    /// <summary>
    /// Assets already taken from the bundle stay alive.
    /// </summary>
    public void UnloadBundle(string assetBundleName)
    {
        AssetBundle assetBundle;
        if (loadedBundles.TryGetValue(assetBundleName, out assetBundle))
        {
            assetBundle.Unload(false);
            loadedBundles.Remove(assetBundleName);
        }
    }

    private IEnumerator LoadAssetBundleCoroutine(string assetBundleName)
    {
        var path = Path.Combine(Application.streamingAssetsPath, assetBundleName + ".unity3d");
        var request = AssetBundle.CreateFromMemory(File.ReadAllBytes(path));
        while (!request.isDone)
        {
            OnAssetBundleLoadProgress(assetBundleName, request.progress);
            yield return null;
        }
        loadingBundles.Remove(assetBundleName);
        loadedBundles[assetBundleName] = request.assetBundle;
        OnAssetBundleLoaded(assetBundleName);
    }

    private void OnAssetBundleLoaded(string assetBundleName)
    {
        var handler = AssetBundleLoaded;
        if (handler != null)
        {
            handler(this, new LoadAssetBundleEventArgs(assetBundleName));
        }
    }

    private void OnAssetBundleLoadProgress(string assetBundleName, float progress)
    {
        var handler = AssetBundleLoadProgress;
        if (handler != null)
        {
            handler(this, new LoadAssetBundleProgressEventArgs(assetBundleName, progress));
        }
    }
}
