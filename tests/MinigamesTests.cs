/*
 * Plays the minigames from the lobby and from loaded games, checking the prizes they show, the
 * coins that reach game logic and the scene they return to. StartTheWheel starts the game, loads
 * Game2, opens the wheel in prize or ad mode and runs three seconds so the scene can load.
 * Random.seed is set just before a spin or box click, so the freshly seeded generator makes the
 * outcome repeatable.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.AssetBundles;
using Slots.GameFlow;
using UnityEngine;
using Xunit;

public class MinigamesTests
{
    private static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    private static void StartTheWheel(bool withPrize)
    {
        Play.Start();
        Play.LoadGame(2);
        if (withPrize)
        {
            MinigamesManager.Instance.ShowBonusGameWithPrize();
        }
        else
        {
            MinigamesManager.Instance.ShowBonusGameWithAd();
        }
        Engine.Run(3f);
    }

    [Fact]
    public void BonusGameWithPrizeAddsTheWonPrizeInTheReloadedGame()
    {
        StartTheWheel(true);
        Assert.Equal("WheelOfFortune", Application.loadedLevelName);
        Assert.Same(GameObject.Find("WheelOfFortune").GetComponent<WheelOfFortune>(), MinigameController.Instance);
        Assert.Contains("MasterAudio.ChangePlaylistByName: Wheel Of Fortune", Engine.Logged);
        Random.seed = 1;
        Play.Click("WheelSpin");
        Engine.Run(3f);
        // After three seconds the third circle has turned. The remaining 27 seconds let the spin
        // end and the 250 prize popup appear.
        Assert.NotEqual(0f, GameObject.Find("WheelCircle3").transform.localEulerAngles.z);
        Engine.Run(27f);
        Assert.Equal("250", Text("BonusCoinsPopupCoins"));
        Play.Click("BonusCoinsPopupClose");
        Engine.Run(3f);
        Assert.Equal("Game2", Application.loadedLevelName);
        Assert.Equal(250, GameContext.GameLogic.Coins);
    }

    [Fact]
    public void WheelPrizesAreMaxBetMultiplesWithHalvesTruncated()
    {
        Play.Start();
        // Sector i pays MaxBet × (i + 2) / 2 with the half dropped, so 33 gives 49 (from 49.5),
        // 66, 82 (from 82.5), 99, 115 (from 115.5) and 132. The mega bonus is 8 × 33 = 264.
        GameContext.GameLogic.Bet.MaxBet = 33;
        MinigamesManager.Instance.ShowBonusGameWithPrize();
        Engine.Run(3f);
        var prizes = new[] { "49", "66", "82", "99", "115", "132" };
        for (var i = 1; i <= 6; i++)
        {
            Assert.Equal(prizes[i - 1], Text("WheelSector" + i + ".1"));
            Assert.Equal(prizes[i - 1], Text("WheelSector" + i + ".2"));
        }
        Assert.Equal("264", Text("WheelMegaBonus"));
    }

    [Theory]
    [InlineData(46, 0, "150 200 250")]
    [InlineData(45, 1, "300 350 400")]
    [InlineData(45, 0, "800")]
    public void WheelRollUpToEachCumulativeThresholdPicksItsCircle(int circle2, int circle1, string prizes)
    {
        StartTheWheel(true);
        // With seed 1 the roll is covered by a first weight of 46 but not by 45. So 45 plus a
        // second weight of 1 lands in the second prize set, and 45 plus 0 passes both into the 800
        // prize.
        GameContext.GameLogic.WheelOfFortune[0] = circle2;
        GameContext.GameLogic.WheelOfFortune[1] = circle1;
        Random.seed = 1;
        Play.Click("WheelSpin");
        Engine.Run(30f);
        Assert.Contains(Text("BonusCoinsPopupCoins"), prizes.Split(' '));
    }

    [Fact]
    public void MinigamesRotateAndAdModeTakesOnlyAdOnesNotNeedingPreload()
    {
        Play.Start();
        var flow = GameContext.GameFlow;
        // Doubler is a prize minigame and Game7 an ad one whose bundle needs preload, so the
        // expected picks never include Game7.
        flow.Minigames.Add(new Minigame { Scene = flow.GetScene("Doubler") });
        flow.Minigames.Add(new Minigame { Scene = flow.GetScene("Game7"), Ad = true });
        ResourcesManager.Instance.assetsBundlesManager.Initialize(new AssetBundlesConfigData
        {
            AssetBundles = new List<AssetBundleConfig> { new AssetBundleConfig { Name = "game7", Preload = true } }
        });
        Random.seed = 1;
        for (var i = 0; i < 6; i++)
        {
            if (i < 4)
            {
                MinigamesManager.Instance.ShowBonusGameWithPrize();
            }
            else
            {
                MinigamesManager.Instance.ShowBonusGameWithAd();
            }
        }

        // No frames run, so only the first pick loads; ScenesManager logs each pick it is asked for.
        var picks = Engine.Logged.Where(l => l.StartsWith("[SCENES] Load scene: ")).Select(l => l.Substring(21)).ToArray();
        // Sorting each pair checks that the four prize picks rotate through Doubler and
        // WheelOfFortune two at a time, in either order. The two ad picks both fall to the wheel.
        Assert.Equal(new[] { "Doubler", "WheelOfFortune" }, picks.Take(2).OrderBy(p => p));
        Assert.Equal(new[] { "Doubler", "WheelOfFortune" }, picks.Skip(2).Take(2).OrderBy(p => p));
        Assert.Equal(new[] { "WheelOfFortune", "WheelOfFortune" }, picks.Skip(4));
    }

    [Theory]
    [InlineData("BonusGameInstall", 1)]
    [InlineData("BonusGameClose", 0)]
    public void BonusGameWithAdShowsThePromotedGameThenReloadsTheGame(string button, int installs)
    {
        StartTheWheel(false);
        var popup = PopupsManager.Instance.bonunsGamePopup;
        var clicks = 0;
        popup.InstallButtonClick += () => clicks++;
        // In ad mode the wheel shows no prize labels.
        Assert.Null(GameObject.Find("WheelLabels"));
        Play.Click("WheelSpin");
        Engine.Run(10f);
        Assert.Equal("Promoted Game", Text("BonusGameName"));
        Play.Click(button);
        Engine.Run(3f);
        Assert.Equal(installs, clicks);
        // Install is counted once in the popup's event and once in the sync launch log; Close is
        // counted in neither. No coins are won either way.
        Assert.Equal(installs, Engine.Logged.Count(l => l == "SlibBridge.LaunchSync: True"));
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal("Game2", Application.loadedLevelName);
        Assert.Equal(0, GameContext.GameLogic.Coins);
    }

    [Fact]
    public void WheelInGameModeReportsNoPrizeAfterACoinsRound()
    {
        StartTheWheel(true);
        Play.Click("WheelSpin");
        Engine.Run(30f);
        var reported = -1L;
        // Subscribed only after the prize round, so only the ad round's report of 0 coins is
        // caught.
        MinigameController.Instance.Hided += coins => reported = coins;
        MinigameController.Instance.StartMiniGameWithAds();
        Engine.Run(3f);
        Play.Click("WheelSpin");
        Engine.Run(10f);
        Play.Click("BonusGameClose");
        Engine.Run(1f);
        Assert.Equal(0, reported);
    }

    [Fact]
    public void DoublerResultReachesTheReloadedGamesCoins()
    {
        Play.Start();
        Play.LoadGame(1);
        // Seed 1 makes Box1 a win, doubling 100 to 200, and Take returns to Game1 with those
        // coins.
        MinigamesManager.Instance.StartDoublerGame(100);
        Engine.Run(3f);
        Assert.Equal("100", Text("DoublerCoins"));
        Random.seed = 1;
        Play.Click("Box1");
        Play.Click("DoublerTake");
        Engine.Run(3f);
        Assert.Equal("Game1", Application.loadedLevelName);
        Assert.Equal(200, GameContext.GameLogic.Coins);
    }

    [Fact]
    public void WheelTicksOncePerSectorAsItTurnsThroughTheRawAngle()
    {
        Play.Start();
        ScenesManager.Instance.LoadScene("WheelOfFortune");
        Engine.Run(3f);
        var circle = GameObject.Find("WheelCircle2");
        // Clearing the log leaves only this tween's ticks to count.
        Engine.Logged.Clear();
        TweenRotationZ.Begin(circle, 5f, -729f);
        Engine.Run(6f);
        // -729 degrees normalize to 351 (-729 mod 360 = -9, plus 360 = 351). The 49 ticks follow
        // the full 729 degrees turned, not the normalized angle.
        Assert.Equal(351.0, circle.transform.localEulerAngles.z, 2);
        Assert.Equal(49, Engine.Logged.Count(l => l == "MasterAudio.PlaySound: Wheel Rotation Loop"));
    }
}
