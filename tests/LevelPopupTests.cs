/*
 * Drives the level-up popup through the player's clicks, checking each page's labels, what it
 * changes in game logic and which scene it leaves behind. Show subscribes the instance counter to
 * Hided, opens the popup with a Diamonds record whose 5 and 3 the labels read back as the level
 * and the new game, and runs one second of engine time. Click follows every button press with one
 * more second.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.AssetBundles;
using UnityEngine;
using Xunit;
using Bonus = GameLogic.GameClassBonus;

public class LevelPopupTests
{
    /// <summary>
    /// Counts Hided raises from the handler that Show adds; each test that closes the popup expects
    /// exactly one.
    /// </summary>
    private int hided;

    private static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    private static GameLogic.GameBonusRecord Record(Bonus type, long value, long lastValue = 0)
    {
        return new GameLogic.GameBonusRecord { type = type, value = value, lastValue = lastValue };
    }

    private LevelPopup Show(bool unlocksGame, params GameLogic.GameBonusRecord[] bonuses)
    {
        var popup = PopupsManager.Instance.levelPopup;
        popup.Hided += () => hided++;
        popup.Show(new Diamonds(5, 3, unlocksGame, bonuses.ToList()));
        Engine.Run(1f);
        return popup;
    }

    private static void Click(string name)
    {
        Play.Click(name);
        Engine.Run(1f);
    }

    [Fact]
    public void LevelUpShowsEachBonusThenTheNewGameThatPlayNowLoads()
    {
        Play.Start();
        var logic = GameContext.GameLogic;
        var coinsChanged = 0;
        PopupsManager.Instance.levelPopup.CoinsChanged += () => coinsChanged++;
        // Coins and max bet are applied as soon as the popup opens, before any click; the exp
        // record's lastValue of 5 is shown as the last diamonds.
        var popup = Show(true, Record(Bonus.cbCoins, 1000), Record(Bonus.cbBigBetlevel, 200), Record(Bonus.cbExp, 7, 5));
        Assert.Contains("MasterAudio.PlaySound: Level Up", Engine.Logged);
        Assert.Equal("5", Text("LevelNumber"));
        Assert.Equal(1000, logic.Coins);
        Assert.Equal(200, logic.Bet.MaxBet);
        Assert.False(ResourcesManager.Instance.IsAssetBundleNeedToBeLoaded("splashes"));

        // Each LevelNext moves one page: coins, then max bet, then diamonds, then the new game
        // with its splash. The coins page raises CoinsChanged once.
        Click("LevelNext");
        Assert.Equal("1000", Text("LevelCoins"));
        Assert.Equal(1, coinsChanged);
        Click("LevelNext");
        Assert.Equal("200", Text("LevelMaxBet"));
        Click("LevelNext");
        Assert.Equal("7", Text("LevelDiamonds"));
        Assert.Equal("5", Text("LevelLastDiamonds"));
        Click("LevelNext");
        Assert.Equal("Game 3", Text("LevelNewGame"));
        Assert.NotNull(GameObject.Find("Game3Splash(Clone)"));

        // Play Now loads Game3 within three seconds and hides the popup. The splashes bundle then
        // needs loading again, unlike while the popup was open.
        Click("LevelPlayNow");
        Engine.Run(3f);
        Assert.Equal("Game3", Application.loadedLevelName);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, hided);
        Assert.True(ResourcesManager.Instance.IsAssetBundleNeedToBeLoaded("splashes"));
    }

    [Fact]
    public void WithoutANewGameTheClickAfterTheBonusesHides()
    {
        Play.Start();
        // With one bonus and no unlocked game, the first click shows the coins page and the second
        // closes the popup.
        var popup = Show(false, Record(Bonus.cbCoins, 1000));
        Click("LevelNext");
        Click("LevelNext");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, hided);
        Assert.True(ResourcesManager.Instance.IsAssetBundleNeedToBeLoaded("splashes"));
    }

    [Fact]
    public void ASplashBundleNeedingPreloadGivesTheDefaultSplashAndLaterHides()
    {
        Play.Start();
        // Marking splashes as Preload makes the new-game page use DefaultSplash instead of the
        // game's own splash, and Later closes the popup without leaving the lobby.
        ResourcesManager.Instance.assetsBundlesManager.Initialize(new AssetBundlesConfigData
        {
            AssetBundles = new List<AssetBundleConfig> { new AssetBundleConfig { Name = "splashes", Preload = true } }
        });
        var popup = Show(true);
        Click("LevelNext");
        Assert.NotNull(GameObject.Find("DefaultSplash(Clone)"));
        Click("LevelLater");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, hided);
        Assert.Equal(Scenes.FirstLobby, Application.loadedLevelName);
    }

    [Fact]
    public void ABonusOfAnUnknownTypeFailsItsClick()
    {
        Play.Start();
        // The cast gives a bonus type the popup does not handle. The click's exception is logged
        // and the popup stays on level 5.
        Show(false, Record((Bonus)3, 1));
        Click("LevelNext");
        Assert.Contains(Engine.Logged, l => l.StartsWith("Exception: System.ArgumentOutOfRangeException"));
        Assert.Equal("5", Text("LevelNumber"));
    }
}
