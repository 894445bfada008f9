/*
 * After Play.Start, these tests load plain assets, localized prefabs and the common English
 * language file through ResourcesManager, then check the asset bundle progress and loaded events
 * and the need-to-load flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResourcesTests
{
    [Fact]
    public void ResourcesLoadAssetsLocalizedPrefabsAndTheLanguageFiles()
    {
        Play.Start();
        var resources = ResourcesManager.Instance;

        Assert.IsType<TextAsset>(resources.Load("GameFlow"));
        Assert.Equal("Logo", resources.LoadLocalizePrefab("Logo").name);
        // Single requires exactly one common language file for English.
        var file = Assert.Single(resources.LoadCommonLocalizationFiles(Language.EN));
        Assert.Equal("Play now", file.Entries["play_now"]);
    }

    [Fact]
    public void LoadAssetBundleReportsProgressThenLoadedOnce()
    {
        Play.Start();
        var resources = ResourcesManager.Instance;
        var progress = new List<float>();
        var loaded = new List<string>();
        resources.AssetBundleLoadProgress += (s, e) => progress.Add(e.Progress);
        resources.AssetBundleLoaded += (s, e) => loaded.Add(e.AssetBundleName);
        Assert.True(resources.IsAssetBundleNeedToBeLoaded("wheel"));

        // The first call clears the need-to-load flag at once. Calls repeated during and after the
        // load add no events, so progress is reported only as 0 and 0.9, and loaded is reported
        // once.
        resources.LoadAssetBundle("wheel");
        Assert.False(resources.IsAssetBundleNeedToBeLoaded("wheel"));
        resources.LoadAssetBundle("wheel");
        Engine.Run(0.2f);
        resources.LoadAssetBundle("wheel");
        Engine.Run(0.2f);

        Assert.Equal(new[] { 0f, 0.9f }, progress);
        Assert.Equal(new[] { "wheel" }, loaded);
        Assert.False(resources.IsAssetBundleNeedToBeLoaded("wheel"));
    }

    [Fact]
    public void ABundleMissingFromTheConfigIsNeverLoaded()
    {
        Play.Start();
        var resources = ResourcesManager.Instance;
        var loaded = false;
        resources.AssetBundleLoaded += (s, e) => loaded = true;

        // A bundle name absent from the config never needs loading. Asking to load it must neither
        // raise AssetBundleLoaded nor log an exception.
        Assert.False(resources.IsAssetBundleNeedToBeLoaded("nothing"));
        resources.LoadAssetBundle("nothing");
        Engine.Run(0.2f);

        Assert.False(loaded);
        Assert.DoesNotContain(Engine.Logged, l => l.StartsWith("Exception"));
    }
}
