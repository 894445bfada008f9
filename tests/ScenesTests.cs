/*
 * These tests cover ScenesManager: loads pass through the Loading scene and raise
 * LevelStartLoading and LevelLoaded, bundles are loaded and released, lobbies are picked and
 * paged, and Escape is handled. Visit records each scene change, Record subscribes to the manager
 * and bundle events, Until waits up to 200 frames for a condition, and Escape presses the key and
 * runs the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenesTests
{
    private static ScenesManager Manager
    {
        get { return ScenesManager.Instance; }
    }

    /// <summary>
    /// Visit runs seconds divided by Engine.FrameTime frames, so Visit(3) covers about three
    /// seconds. It adds a name only when the scene differs from the last one recorded, starting
    /// from the current scene.
    /// </summary>
    private static List<string> Visit(float seconds)
    {
        var visited = new List<string> { Application.loadedLevelName };
        for (var i = 0; i < seconds / Engine.FrameTime; i++)
        {
            Engine.Frame();
            if (visited.Last() != Application.loadedLevelName)
            {
                visited.Add(Application.loadedLevelName);
            }
        }
        return visited;
    }

    /// <summary>
    /// Each entry takes the scene name at the moment its event fires, so "start Lobby1" means the
    /// load began while Lobby1 was loaded.
    /// </summary>
    private static List<string> Record()
    {
        var events = new List<string>();
        Manager.LevelStartLoading += () => events.Add("start " + Application.loadedLevelName);
        Manager.LevelLoaded += () => events.Add("loaded " + Application.loadedLevelName);
        ResourcesManager.Instance.AssetBundleLoaded += (s, e) => events.Add("bundle " + e.AssetBundleName);
        return events;
    }

    private static void Until(Func<bool> condition)
    {
        // The frame cap of 200 makes a condition that never comes true fail the assert rather than
        // loop forever.
        for (var i = 0; i < 200 && !condition(); i++)
        {
            Engine.Frame();
        }
        Assert.True(condition());
    }

    private static void Escape(float seconds)
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(seconds);
    }

    [Fact]
    public void LoadGameGoesThroughTheLoadingSceneWithItsBundleAndClosesThePopups()
    {
        Play.Start();
        var events = Record();
        var popups = PopupsManager.Instance;
        popups.winPopup.Show(100);
        popups.adPopupFullScreen.Show(false, AdPopup.AdShowingMode.Lobby);

        // Games[6] is the seventh entry, hence scene Game7 and bundle game7. The win popup closes
        // at once; the full-screen ad is only checked as closed once the load has ended.
        Manager.LoadGame(GameContext.GameFlow.Games[6]);

        Assert.False(popups.winPopup.IsShowing);
        Assert.Equal(new[] { "Lobby1", "Loading", "Game7" }, Visit(3));
        Assert.Contains("iTween.CameraFadeTo: 1, 0.5", Engine.Logged);
        Assert.Equal(new[] { "start Lobby1", "bundle game7", "loaded Game7" }, events);
        Assert.False(popups.adPopupFullScreen.IsShowing);
        Assert.Equal("Lobby1", Manager.PreviousScene);
        Assert.True(Manager.IsGame);
        Assert.False(Manager.IsLobby || Manager.IsCorrectLobby);
    }

    [Fact]
    public void WithoutAMainCameraTheLoadSkipsTheFade()
    {
        Play.Start();
        // With the main camera destroyed, the load must still pass through Loading without any
        // iTween call or exception.
        UnityEngine.Object.Destroy(Camera.main.gameObject);

        Manager.LoadScene("Lobby2");

        Assert.Equal(new[] { "Lobby1", "Loading", "Lobby2" }, Visit(3));
        Assert.DoesNotContain(Engine.Logged, l => l.StartsWith("Exception") || l.StartsWith("iTween"));
    }

    [Fact]
    public void ALoadIsIgnoredWhenAlreadyThereOrWhileLoading()
    {
        Play.Start();
        var events = Record();

        // Lobby1 is already loaded, so this call is ignored. Lobby2 then starts a load, and Game1
        // arrives during it and is dropped, leaving one start event and PreviousScene as Lobby1.
        Manager.LoadScene("Lobby1");
        Manager.LoadScene("Lobby2");
        Manager.LoadScene("Game1");

        Assert.Equal(new[] { "Lobby1", "Loading", "Lobby2" }, Visit(3));
        Assert.Equal(new[] { "start Lobby1", "loaded Lobby2" }, events);
        Assert.Equal("Lobby1", Manager.PreviousScene);
    }

    [Theory]
    [InlineData(6, "Lobby1")]
    [InlineData(7, "Lobby2")]
    [InlineData(13, "Lobby2")]
    public void LoadLobbyPicksTheLobbyOfTheUnlockedGamesClampedToTheLast(int unlocked, string lobby)
    {
        Play.Start();
        // With 6 unlocked games the lobby is Lobby1, with 7 it is Lobby2, and 13 lies past the
        // last lobby and clamps to Lobby2. Before loading, IsCorrectLobby is true only when that
        // lobby is the first one, where the game already stands.
        GameContext.GameLogic.Diamonds = new Diamonds(1, unlocked, false, new List<GameLogic.GameBonusRecord>());
        Assert.Equal(lobby == Scenes.FirstLobby, Manager.IsCorrectLobby);

        Manager.LoadLobby();
        Engine.Run(3);

        Assert.Equal(lobby, Application.loadedLevelName);
        Assert.True(Manager.IsLobby && Manager.IsCorrectLobby);
    }

    [Fact]
    public void AGameBundleIsReleasedOnlyWhenTheGameChangesAndMinigameBundlesOnEachGameLoad()
    {
        Play.Start();
        var resources = ResourcesManager.Instance;
        Play.LoadGame(7);
        Manager.LoadLobby();
        Engine.Run(3);
        resources.LoadAssetBundle("wheel");
        // Recording starts after the wheel load was requested, so its loaded event lands inside
        // this scene load. No game7 event appears because the game is unchanged, yet wheel needs
        // loading again afterwards. game7 is released only once Game8 loads.
        var events = Record();

        Manager.LoadCurrentGameScene();
        Engine.Run(3);

        Assert.Equal("Game7", Application.loadedLevelName);
        Assert.Equal(new[] { "start Lobby1", "bundle wheel", "loaded Game7" }, events);
        Assert.True(resources.IsAssetBundleNeedToBeLoaded("wheel"));
        Play.LoadGame(8);
        Assert.True(resources.IsAssetBundleNeedToBeLoaded("game7"));
    }

    [Fact]
    public void LobbyPagingLoadsTheNeighbourLobby()
    {
        Play.Start();

        Assert.True(Manager.TryToLoadNextLobby());
        Assert.Equal(new[] { "Lobby1", "Loading", "Lobby2" }, Visit(3));
        Assert.True(Manager.TryToLoadPreviousLobby());
        Assert.Equal(new[] { "Lobby2", "Loading", "Lobby1" }, Visit(3));
    }

    [Fact]
    public void LobbyPagingAnswersFalseAtTheEndsAndOutsideALobby()
    {
        Play.Start();
        var events = Record();

        // Previous fails at Lobby1, next fails at Lobby2, and both fail inside a game. The only
        // two start events come from the next-lobby load and Play.LoadGame(1).
        Assert.False(Manager.TryToLoadPreviousLobby());
        Manager.TryToLoadNextLobby();
        Engine.Run(3);
        Assert.False(Manager.TryToLoadNextLobby());
        Play.LoadGame(1);
        Assert.False(Manager.TryToLoadNextLobby() || Manager.TryToLoadPreviousLobby());
        Engine.Run(3);

        Assert.Equal(2, events.Count(e => e.StartsWith("start")));
    }

    [Fact]
    public void TheLoadingBarCreepsThenFollowsTheProgressAndGoesWhenTheLevelIsLoaded()
    {
        Play.Start();
        var barAtLoaded = false;
        Manager.LevelLoaded += () => barAtLoaded = GameObject.Find("Loading Bar") != null;

        Manager.LoadScene("Lobby2");
        Until(() => Application.loadedLevelName == "Loading");
        var bar = GameObject.Find("Loading Bar").GetComponent<UIHorizontallyScaleScrollBar>();
        // Before any progress is reported, the bar creeps by 0.003 each frame. Once
        // LevelLoadingProgress is above zero, the bar shows that value. The bar still exists when
        // LevelLoaded fires and is destroyed afterwards; Unity's == reports a destroyed object as
        // null.
        Engine.Frame();
        var value = bar.Value;
        Engine.Frame();
        Assert.Equal(value + 0.003f, bar.Value, 5);
        Until(() => Manager.LevelLoadingProgress > 0);
        Assert.Equal(Manager.LevelLoadingProgress, bar.Value);
        Engine.Run(1);

        Assert.True(barAtLoaded);
        Assert.True(bar == null);
    }

    [Fact]
    public void EscapeInAGameLoadsTheLobbyAndInALobbyAsksToQuitAfterTheExitAd()
    {
        Play.Start();
        var popups = PopupsManager.Instance;
        Play.LoadGame(1);

        // Escape in the game returns to the first lobby. A second Escape there shows the exit ad,
        // and the exit confirmation appears only after that ad is closed.
        Escape(3);
        Assert.Equal(Scenes.FirstLobby, Application.loadedLevelName);
        Escape(1);

        Assert.True(popups.adPopupFullScreen.IsShowing);
        Assert.Contains("SlibBridge.SendEvent: exit_splash_show_launchno_1, 16", Engine.Logged);
        Assert.False(popups.exitConfirmationPopup.IsShowing);
        Play.Click("AdPopupFullScreenClose");
        Engine.Run(1);
        Assert.True(popups.exitConfirmationPopup.IsShowing);
    }

    [Fact]
    public void EscapeIsIgnoredWhileLoadingAndWhileTheExitAdShows()
    {
        Play.Start();

        Manager.LoadGame(GameContext.GameFlow.Games[0]);
        // Escape pressed during the load is ignored. Two quick presses in the lobby log the exit
        // splash once, because the second press comes while the ad is showing.
        Escape(3);
        Assert.Equal("Game1", Application.loadedLevelName);
        Assert.DoesNotContain(Engine.Logged, l => l.Contains("exit_splash_show"));
        Manager.LoadLobby();
        Engine.Run(3);
        Escape(0.1f);
        Escape(0.1f);

        Assert.Equal(Scenes.FirstLobby, Application.loadedLevelName);
        Assert.Single(Engine.Logged, l => l.Contains("exit_splash_show"));
    }

    [Fact]
    public void EscapeInALobbyWithoutSyncDataAsksToQuitAtOnce()
    {
        Play.Start();
        // With no sync info, Escape skips the exit ad and shows the quit confirmation at once.
        SlibBridge.Instance.LastSyncInfo = null;

        Escape(0.1f);

        Assert.False(PopupsManager.Instance.adPopupFullScreen.IsShowing);
        Assert.True(PopupsManager.Instance.exitConfirmationPopup.IsShowing);
    }
}
