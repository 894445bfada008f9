/*
 * Exercises each popup through Show calls, clicks and engine time, checking labels, textures,
 * logged SlibBridge events and game logic. Find looks objects up through GameObject.Find, so it
 * sees only active ones, and Sent formats an event the way SlibBridge logs it. Some tests reach
 * private fields by reflection. The pool and manager tests run on a reset engine without starting
 * the game.
 */
using System.Reflection;
using GameBox;
using UnityEngine;
using Xunit;

public class PopupsTests
{
    private static PopupsManager Popups
    {
        get { return PopupsManager.Instance; }
    }

    [Theory]
    [InlineData(AdPopup.AdShowingMode.Lobby, "lobby_splash_show_launchno_1, 14", "lobby_splash_click_launchno_1, 15")]
    [InlineData(AdPopup.AdShowingMode.Exit, "exit_splash_show_launchno_1, 16", "exit_splash_click_launchno_1, 17")]
    [InlineData(AdPopup.AdShowingMode.Bet, "bet_splash_show_launchno_1, 18", "bet_splash_click_launchno_1, 19")]
    public void AdPopupShowsTheSyncedGameAndItsButtonLaunchesTheSync(AdPopup.AdShowingMode mode, string shown, string clicked)
    {
        Play.Start();
        // Captured before Show so Assert.Same can check that both the texture and the popup's
        // private material get this very splash.
        var splash = SlibBridge.Instance.LastSyncInfo.splashTexture;

        Popups.adPopupFullScreen.Show(true, mode);
        Engine.Run(0.5f);

        Assert.Equal("Promoted Game", Find<UILabel>("AdPopupFullScreenGameName").text);
        var texture = Find<UITexture>("AdPopupFullScreenTexture");
        Assert.Same(splash, texture.mainTexture);
        Assert.Equal(new[] { 400, 200 }, new[] { texture.width, texture.height });
        Assert.Same(splash, Material(Popups.adPopupFullScreen).mainTexture);
        Assert.Contains(Sent(shown), Engine.Logged);
        Play.Click("AdPopupFullScreenButton");
        // 0.6 s after the click, the click event and the sync launch are logged and the popup has
        // closed.
        Engine.Run(0.6f);
        Assert.Contains(Sent(clicked), Engine.Logged);
        Assert.Contains("SlibBridge.LaunchSync: True", Engine.Logged);
        Assert.False(Popups.adPopupFullScreen.IsShowing);
    }

    [Fact]
    public void AdPopupWithoutSyncDataShowsNothing()
    {
        Play.Start();
        // Without sync data Show does nothing: one frame later the popup is not showing and
        // nothing from SlibBridge is logged.
        SlibBridge.Instance.LastSyncInfo = null;

        Popups.adPopupFullScreen.Show(false, AdPopup.AdShowingMode.Lobby);
        Engine.Frame();

        Assert.False(Popups.adPopupFullScreen.IsShowing);
        Assert.DoesNotContain(Engine.Logged, line => line.StartsWith("SlibBridge"));
    }

    [Fact]
    public void BetSectionAdUsesTheIconAndPausesTheBetHidingWhileOpen()
    {
        Play.Start();
        Play.LoadGame(1);
        var hiding = UIBridge.Instance.betController.GetComponent<Animation>();
        // The bet hiding animation is playing before the ad opens, so the test can see it stop and
        // restart.
        hiding.Play();

        Popups.adPopupBetSection.Show(false, AdPopup.AdShowingMode.Bet);

        var texture = Find<UITexture>("AdPopupBetSectionTexture");
        // No engine time passes here. Show itself sets the icon texture at 300 by 300 and pauses
        // the animation; the click resumes it and launches the sync with False, unlike the
        // full-screen popup's True.
        Assert.Same(SlibBridge.Instance.LastSyncInfo.texture, texture.mainTexture);
        Assert.Equal(new[] { 300, 300 }, new[] { texture.width, texture.height });
        Assert.False(hiding.isPlaying);
        Play.Click("AdPopupBetSectionButton");
        Assert.True(hiding.isPlaying);
        Assert.Contains("SlibBridge.LaunchSync: False", Engine.Logged);
    }

    [Theory]
    [InlineData("AdModeOk", "admode_accept_launchno_1, 11", MinigamesMode.Ad)]
    [InlineData("AdModeNo", "admode_reject_launchno_1, 12", MinigamesMode.NoMinigames)]
    public void AdModePopupAfterTheNoCoinsShopSetsAdModeOnlyOnOk(string button, string sent, MinigamesMode mode)
    {
        Play.Start();
        // Closing the shop opened from the no-coins splash brings up the ad mode popup. Only Ok
        // switches to Ad mode, No sets NoMinigames, and each button sends its own event.
        Popups.buyCoinsPopup.Show(PurchaseSource.NoCoinsSplash);
        Engine.Run(0.5f);
        Play.Click("BuyCoinsPopupClose");
        Engine.Run(0.5f);

        Assert.Contains(Sent("admodesplash_shown_launchno_1, 13"), Engine.Logged);
        Play.Click(button);
        Engine.Run(0.6f);
        Assert.Contains(Sent(sent), Engine.Logged);
        Assert.Equal(mode, GameContext.GameLogic.MinigamesMode);
        Assert.False(Popups.adModePopup.IsShowing);
    }

    [Fact]
    public void GiftButtonInAGameAddsTheGiftAndHides()
    {
        Play.Start();
        Play.LoadGame(1);
        // The expected total is taken before Show, since the gift adds 500.
        var coins = GameContext.GameLogic.Coins + 500;
        var gift = Find<GiftPopup>("GiftPopup");

        gift.Show();
        Assert.Equal("500", Find<UILabel>("GiftLabel").text);
        Play.Click("GiftTake");
        Engine.Run(0.6f);

        Assert.Equal(coins, GameContext.GameLogic.Coins);
        Assert.False(gift.IsShowing);
    }

    [Fact]
    public void GameFeaturesStopShowingInTheSceneWhereDontShowWasTicked()
    {
        Play.Start();
        Play.LoadGame(1);
        Assert.True(Find<GameFeaturesPopup>("GameFeaturesPopup").IsShowing);
        // Ticking Dont show in Game1 stops the popup the next time Game1 loads, while Game2 keeps
        // showing it.
        Find<UIToggle>("GameFeaturesDontShow").value = true;
        Play.Click("GameFeaturesPopupClose");

        Play.LoadGame(2);
        Assert.True(Find<GameFeaturesPopup>("GameFeaturesPopup").IsShowing);
        Play.Click("GameFeaturesPopupClose");
        Play.LoadGame(1);
        Assert.False(Find<GameFeaturesPopup>("GameFeaturesPopup").IsShowing);
        Play.LoadGame(2);
        Assert.True(Find<GameFeaturesPopup>("GameFeaturesPopup").IsShowing);
    }

    [Fact]
    public void GooglePlusStepsFollowEachOtherWithThePlusButtonAtItsAnchor()
    {
        Play.Start();
        Popups.googlePlusPopup.Show();
        Engine.Run(0.5f);
        Play.Click("GooglePlusStep1Close");
        Engine.Run(0.52f);
        Assert.True(Popups.googlePlusPopup.IsShowing);
        var plus = GameObject.Find("AN_PlusButton").transform;
        // One frame after the anchor moves, the plus button has followed it to a spot set from the
        // screen centre.
        Find<Transform>("GooglePlusButtonAnchor").localPosition = new Vector3(100f, 50f, 0f);
        Engine.Frame();
        Assert.Equal(new Vector3(Screen.width / 2 + 14, Screen.height / 2 - 74, 0f), plus.localPosition);

        Play.Click("AN_PlusButton");
        Engine.Run(0.52f);

        // Pressing the plus button moves on to step 3 and removes both the button and step 2.
        Assert.True(GameObject.Find("AN_PlusButton") == null);
        Assert.True(GameObject.Find("GooglePlusStep2View") == null);
        Assert.True(GameObject.Find("GooglePlusStep3View") != null);
    }

    [Fact]
    public void ClosingGooglePlusStep2DoesNotOpenStep3()
    {
        Play.Start();
        Popups.googlePlusPopup.Show();
        Play.Click("GooglePlusStep1Close");
        Engine.Run(0.6f);
        Play.Click("GooglePlusStep2Close");
        Engine.Run(0.6f);

        // Closing step 2 ends the whole popup instead of opening step 3, and the plus button goes
        // with it.
        Assert.False(Popups.googlePlusPopup.IsShowing);
        Assert.True(GameObject.Find("AN_PlusButton") == null);
    }

    [Fact]
    public void BetPopupShowsBetAndCrystalsUntilShowTimeAfterTheLastCall()
    {
        Play.Start();
        var hided = 0;
        Popups.betPopup.Hided += () => hided++;
        Popups.betPopup.Show("100", "5");
        Engine.Run(2f);
        // The second call, two seconds in, restarts the timer: the popup is still up two seconds
        // after that call and gone 1.6 s later, so the show time lies between 2 and 3.6 seconds.
        Popups.betPopup.Show("200", "6");
        Engine.Run(2f);

        Assert.Equal("200", Find<UILabel>("BetPopupBet").text);
        Assert.Equal("6", Find<UILabel>("BetPopupCrystals").text);
        Assert.True(Popups.betPopup.IsShowing);
        Engine.Run(1.6f);
        Assert.False(Popups.betPopup.IsShowing);
        Assert.Equal(1, hided);
    }

    [Fact]
    public void SpinLeftPopupTweensInShowsFreeSpinsAndTweensOutAfterShowTime()
    {
        Play.Start();
        GameContext.GameLogic.FreeSpinsCount = 7;
        var hided = 0;
        Popups.spinLeftPopup.Hided += () => hided++;

        Popups.spinLeftPopup.Show();
        var tween = Find<TweenRotationZ>("SpinLeftPopupView");
        // Set after Show, so the tween turns in to 90 degrees within 0.3 s. At 3.2 s it is partway
        // back, and at 3.5 s the view is gone with one Hided.
        tween.to = 90f;
        Engine.Run(0.3f);
        Assert.Equal(90f, tween.transform.localEulerAngles.z, 2);
        Assert.Equal("7", Find<UILabel>("SpinLeftCount").text);
        Engine.Run(2.9f);
        Assert.InRange(tween.transform.localEulerAngles.z, 1f, 89f);
        Assert.Equal(0, hided);
        Engine.Run(0.3f);

        Assert.True(GameObject.Find("SpinLeftPopupView") == null);
        Assert.Equal(1, hided);
    }

    [Fact]
    public void SpinLeftPopupShownAgainStaysOpenWithTheNewCount()
    {
        Play.Start();
        var hided = 0;
        Popups.spinLeftPopup.Hided += () => hided++;
        Popups.spinLeftPopup.Show();
        Engine.Run(2f);
        GameContext.GameLogic.FreeSpinsCount = 3;

        // Showing again at 2 s keeps the popup up at 4 s, past the 3.5 s when a single Show
        // closes, and updates the count to 3.
        Popups.spinLeftPopup.Show();
        Engine.Run(2f);

        Assert.Equal("3", Find<UILabel>("SpinLeftCount").text);
        Assert.True(Popups.spinLeftPopup.IsShowing);
        Assert.Equal(0, hided);
    }

    [Theory]
    [InlineData(10)]
    [InlineData(15)]
    [InlineData(30)]
    [InlineData(20)]
    public void FreeSpinIntroShowsTheVisualOfItsCountOnly(int count)
    {
        Play.Start();
        Play.LoadGame(1);

        Find<FreeSpinIntro>("FreeSpinIntro").Show(count);

        Assert.Equal(count.ToString(), Find<UILabel>("FreeSpinIntroLabel").text);
        // Only 10, 15 and 30 have their own visual; 20 shows the label with none of them.
        foreach (var amount in new[] { 10, 15, 30 })
        {
            Assert.Equal(amount == count, GameObject.Find("FreeSpins" + amount) != null);
        }
    }

    [Fact]
    public void PausingPopupStopsTimeUntilItIsHidden()
    {
        Play.Start();
        var menu = Popups.menuPopup;
        // Turns on the private pauseTime flag by reflection, so renaming that field breaks this
        // test.
        typeof(AnimatedPopup).GetField("pauseTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, true);

        menu.Show();
        Engine.Run(0.5f);
        Play.Click("MenuPopupClose");
        Engine.Run(0.2f);
        // Showing again 0.2 s after the close click still pauses: the time scale is 0 while the
        // menu is up and back to 1 once it has closed.
        menu.Show();
        Engine.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.IsShowing);
        Play.Click("MenuPopupClose");
        Engine.Run(0.6f);

        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.IsShowing);
    }

    [Fact]
    public void DoublerBoxesOpenAsWinOrLossWhenTapped()
    {
        Play.Start();
        Play.LoadGame(1);
        MinigamesManager.Instance.StartDoublerGame(100);
        Engine.Run(3f);
        var box = Find<GameBoxView>("Box1");
        // Seed 3 makes Box1 a win, doubling 100 to 200. Clicking it again changes nothing, Box2
        // then loses, and after that loss Box3 does not open.
        Random.seed = 3;

        Play.Click("Box1");
        Assert.True(box.IsOpened);
        Assert.Equal("200", Find<UILabel>("DoublerCoins").text);
        Assert.True(GameObject.Find("Box1Coins") != null);
        Play.Click("Box1");
        Assert.Equal("200", Find<UILabel>("DoublerCoins").text);
        Play.Click("Box2");
        Assert.True(GameObject.Find("Box2Loss") != null);
        Assert.True(GameObject.Find("Box2Coins") == null);
        Play.Click("Box3");
        Assert.False(Find<GameBoxView>("Box3").IsOpened);

        // OpenWin's argument ends up as the coins' scale, here 0.5.
        Find<GameBoxView>("Box3").OpenWin(0.5f);
        Assert.Equal(0.5f, Find<Transform>("Box3Coins").localScale.x);
    }

    [Fact]
    public void PoolReusesAFreeInstanceOfTheSamePrefabUntilCleared()
    {
        Engine.Reset();
        var prefab = Engine.MakePrefab(() => new GameObject("Chip").AddComponent<Chip>().gameObject);
        var other = Engine.MakePrefab(() => new GameObject("Other").AddComponent<Chip>().gameObject);
        var parent = new GameObject("Table");
        var pool = new Pool<Chip>(2);

        // The pool parents the chip and records its prefab. A busy chip is not reused, and a free
        // one is not handed out for another prefab; for its own prefab it is reused, counting its
        // second Use.
        var chip = pool.GetObject(prefab, parent);
        Assert.Same(parent.transform, chip.transform.parent);
        Assert.Same(prefab, chip.Prefab);
        Assert.NotSame(chip, pool.GetObject(prefab));
        chip.FreeToUse = true;
        Assert.NotSame(chip, pool.GetObject(other));
        Assert.Same(chip, pool.GetObject(prefab));
        Assert.Equal(2, chip.Uses);
        chip.FreeToUse = true;
        // Clear forgets the free chip, so the next request for the same prefab builds a new one.
        pool.Clear();
        Assert.NotSame(chip, pool.GetObject(prefab));
    }

    [Fact]
    public void PaymentManagerIsCreatedOnceAndKeptAcrossScenes()
    {
        Play.Start();
        var manager = PaymentManager.Instance;

        Play.LoadGame(1);

        // The expected name carries a (Manager) suffix, and the same single object is still there
        // after the Game1 load.
        Assert.Equal("PaymentManager (Manager)", manager.name);
        Assert.Same(manager, PaymentManager.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(PaymentManager)));
    }

    [Fact]
    public void GenericManagerInstanceIsTheExistingObjectAndKeepsIt()
    {
        Engine.Reset();
        Engine.RegisterScene("Empty", () => { });
        // A manager added by hand before Instance is read becomes the instance and survives
        // loading an empty scene. manager != null relies on the stub's rule that a destroyed
        // object equals null.
        var manager = new GameObject("Shop").AddComponent<PaymentManager>();

        Assert.Same(manager, PaymentManager.Instance);
        Application.LoadLevel("Empty");
        Engine.Frame();
        Assert.True(manager != null);
        Assert.Same(manager, PaymentManager.Instance);
    }

    /// <summary>
    /// Counts Use calls so the test can tell that a chip was reused; Use also marks the chip busy
    /// again.
    /// </summary>
    private class Chip : MonoBehaviour, IPoolable
    {
        public int Uses;

        public bool FreeToUse { get; set; }

        public GameObject Prefab { get; set; }

        public void Use()
        {
            FreeToUse = false;
            Uses++;
        }
    }

    private static string Sent(string name)
    {
        return "SlibBridge.SendEvent: " + name;
    }

    private static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    private static Material Material(AdPopup popup)
    {
        // Reads AdPopup's private material field. GetField gives null if that field is renamed,
        // and GetValue then throws.
        return (Material)typeof(AdPopup).GetField("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
    }
}
