/*
 * Play.Start must land in the first lobby with 12 games, initialized resources, quality level 1
 * and a debug panel. A duplicate PopupsManager and a level change must still leave one instance of
 * each manager, with the original kept.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsTheFirstLobbyWithEachSingletonOnce()
    {
        Play.Start();

        Assert.Equal(Scenes.FirstLobby, Application.loadedLevelName);
        Assert.Equal(12, GameContext.GameFlow.Games.Count);
        Assert.True(ResourcesManager.Instance.IsInitialized);
        Assert.Contains("QualitySettings.SetQualityLevel: 1", Engine.Logged);
        Assert.True(GameObject.Find("DebugPanel") != null);
        var popups = PopupsManager.Instance;

        // The duplicate must be removed, and the original must survive the level load.
        Object.Instantiate(popups.gameObject);
        Application.LoadLevel("Lobby2");
        Engine.Run(0.1f);

        Assert.Equal("Lobby2", Application.loadedLevelName);
        Assert.Same(popups, PopupsManager.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(PopupsManager)));
        Assert.Single(Object.FindObjectsOfType(typeof(ScenesManager)));
    }
}
