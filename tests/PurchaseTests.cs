/*
 * Xunit tests drive buying coins through the buy-coins popups, the Metro and phone store aliases
 * and PaymentManager, and check the outcome through coin totals, popup visibility, label text and
 * the lines in Engine.Logged. Each test begins with Play.Start. Store payment is switched on with
 * setPurchasesPaid(true) only around the click or request meant to pay, and a finally block
 * switches it off again so that a failing step cannot leave later tests paying. LeaveUnfulfilled
 * leaves a paid but unreported purchase in the store for a later start to find.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Metro = Prime31.MetroStore.Store;
using Phone = Prime31.WinPhoneStore.Store;

public class PurchaseTests
{
    /// <summary>
    /// Shortcut to the popup singleton that every test uses to show popups and read whether they
    /// are showing.
    /// </summary>
    private static PopupsManager Popups
    {
        get { return PopupsManager.Instance; }
    }

    [Fact]
    public void BuyCoinsShowsPricesReversedAndAnUnpaidPackClickOnlyHides()
    {
        Play.Start();
        Popups.buyCoinsPopup.Show(PurchaseSource.Menu);
        // Pack 1 carries the highest price and pack 6 the lowest, so this popup lists the prices
        // in reverse order.
        Assert.Equal("$6.99", Text("BuyCoins1Price"));
        Assert.Equal("$1.99", Text("BuyCoins6Price"));

        // The second button buys coins_5 at $5.99, as the two logged lines below show.
        Play.Click("BuyCoins2");
        Engine.Run(0.6f);

        Assert.Contains("SlibBridge.SendEvent: click_product_$5.99", Engine.Logged);
        Assert.Contains("[PAYMENT] Purchase coins_5 from Menu", Engine.Logged);
        Assert.Contains("SlibBridge.SendEvent: Failed to purchase product, 107", Engine.Logged);
        // With the store left unpaid the purchase fails with 107, the popup hides, no confirmation
        // shows and the coins stay at zero.
        Assert.False(Popups.buyCoinsPopup.IsShowing);
        Assert.False(Popups.purchaseConfirmationPopup.IsShowing);
        Assert.Equal(0, GameContext.GameLogic.Coins);
    }

    [Fact]
    public void APaidPackInAGameAddsItsCoinsAndConfirmsThem()
    {
        Play.Start();
        Play.LoadGame(1);
        // Recording the starting coins lets the assert check the gain of 25000 for pack 6 rather
        // than a fixed total.
        var coins = GameContext.GameLogic.Coins;
        Popups.buyCoinsPopup.Show(PurchaseSource.Menu);
        Metro.setPurchasesPaid(true);
        try
        {
            Play.Click("BuyCoins6");
        }
        finally
        {
            Metro.setPurchasesPaid(false);
        }
        Engine.Run(0.5f);

        Assert.Equal(coins + 25000, GameContext.GameLogic.Coins);
        Assert.True(Popups.purchaseConfirmationPopup.IsShowing);
        Assert.Equal("25000", Text("PurchaseConfirmationCoins"));
    }

    [Fact]
    public void APurchasePaidButNeverFulfilledIsFulfilledAtTheNextStart()
    {
        Play.Start();
        // The second Play.Start must find coins_3 paid but unfulfilled and fulfil it, giving 60000
        // coins and a confirmation label of 60000.
        LeaveUnfulfilled("coins_3");
        Play.Start();

        Assert.Equal(60000, GameContext.GameLogic.Coins);
        Assert.Equal("60000", Text("PurchaseConfirmationCoins"));
    }

    [Fact]
    public void AConsumableFulfilledMeanwhileByAnotherStartSends106AndIsNotBought()
    {
        Play.Start();
        LeaveUnfulfilled("coins_3");
        LeaveUnfulfilled("coins_4");
        var bought = new List<string>();
        var manager = new WindowsStorePurchaseManager(true);
        // A second manager started inside the handler works on the same store state and consumes
        // the remaining purchase meanwhile. The outer manager must then report only coins_3 and
        // log 106 for the purchase it finds already consumed.
        manager.PurchasedProduct += (s, e) =>
        {
            bought.Add(e.Id);
            new WindowsStorePurchaseManager(true).Start();
        };

        manager.Start();

        Assert.Equal(new[] { "coins_3" }, bought);
        Assert.Contains("SlibBridge.SendEvent: Failed to consume product, 106", Engine.Logged);
    }

    [Fact]
    public void WithoutTheListingFileStartSends104AndBuyCoinsStaysClosed()
    {
        // Renaming license.xml beside the test binaries makes initialization fail with 104; the
        // finally restores it for later tests.
        var file = Path.Combine(AppContext.BaseDirectory, "license.xml");
        File.Move(file, file + ".off");
        try
        {
            Play.Start();
        }
        finally
        {
            File.Move(file + ".off", file);
        }

        Assert.Contains("SlibBridge.SendEvent: Error during payment manager initialization, 104", Engine.Logged);
        // With the manager not initialized, Show must leave the buy-coins popup closed.
        Popups.buyCoinsPopup.Show(PurchaseSource.Menu);
        Assert.False(Popups.buyCoinsPopup.IsShowing);
    }

    [Fact]
    public void OnThePhoneAPaidPackIsFulfilledWhileUnpaidAndUnlistedOnesFail()
    {
        // Starting on WP8Player routes purchases through the phone store alias.
        Play.Start(RuntimePlatform.WP8Player);
        Popups.buyCoinsPopup.Show(PurchaseSource.Menu);
        Assert.Equal("$6.99", Text("BuyCoins1Price"));

        // This click comes before payment is switched on, so it fails with 107. Together with the
        // fruit_time_1 request, this accounts for the two 107 lines. Only the paid BuyCoins4
        // click, which buys coins_3, is fulfilled, giving 60000 coins.
        Play.Click("BuyCoins6");
        Phone.setPurchasesPaid(true);
        try
        {
            PaymentManager.Instance.Purchase("fruit_time_1", PurchaseSource.Menu);
            Popups.buyCoinsPopup.Show(PurchaseSource.Menu);
            Play.Click("BuyCoins4");
        }
        finally
        {
            Phone.setPurchasesPaid(false);
        }

        Assert.Equal(2, Engine.Logged.FindAll(l => l == "SlibBridge.SendEvent: Failed to purchase product, 107").Count);
        Assert.Contains("WinPhoneStore.reportProductFulfillment: coins_3", Engine.Logged);
        Assert.Equal(60000, GameContext.GameLogic.Coins);
        Assert.True(Popups.purchaseConfirmationPopup.IsShowing);
    }

    [Fact]
    public void FirstTimeBuyCoinsShowsPricesAndItsFreeButtonRaisesTheClickAndHides()
    {
        Play.Start();
        // A fresh copy, named unstarted, must still open when Show is called on it.
        var unstarted = ((GameObject)UnityEngine.Object.Instantiate(Popups.buyCoinsPopupFirstTime.gameObject)).GetComponent<BuyCoinsPopupFirstTime>();
        unstarted.Show();
        Assert.True(unstarted.IsShowing);
        var popup = Popups.buyCoinsPopupFirstTime;
        var clicks = 0;
        popup.BuyCoinsButtonClick += () => clicks++;
        popup.Show();
        // Unlike the regular popup, the first-time popup lists the prices in ascending order.
        Assert.Equal("$1.99", Text("BuyCoinsFirstTime1Price"));
        Assert.Equal("$6.99", Text("BuyCoinsFirstTime6Price"));

        Play.Click("BuyCoinsFirstTimeFree");
        Engine.Run(0.6f);

        Assert.Equal(1, clicks);
        Assert.False(popup.IsShowing);
    }

    [Fact]
    public void OutOfCoinsBuyHidesThenOpensBuyCoinsWhoseCloseOffersAdMode()
    {
        Play.Start();
        Popups.outOfCoinsPopup.Show();
        Play.Click("OutOfCoinsPopupBuy");
        // At 0.2 seconds buy-coins is not showing yet. After another 0.4 seconds the out-of-coins
        // popup is gone and buy-coins is open, so the swap waits for the hide to finish.
        Engine.Run(0.2f);
        Assert.False(Popups.buyCoinsPopup.IsShowing);

        Engine.Run(0.4f);
        Assert.False(Popups.outOfCoinsPopup.IsShowing);
        Assert.True(Popups.buyCoinsPopup.IsShowing);

        Play.Click("BuyCoinsPopupClose");
        // Closing the buy-coins popup opened this way shows the ad-mode popup with no engine run
        // in between.
        Assert.True(Popups.adModePopup.IsShowing);
    }

    /// <summary>
    /// Each row breaks exactly one condition for the ad-mode offer: adMinigames on, a Menu source,
    /// or Ad minigames mode. In none of them does closing show the ad-mode popup.
    /// </summary>
    [Theory]
    [InlineData(true, PurchaseSource.NoCoinsSplash, MinigamesMode.NoMinigames)]
    [InlineData(false, PurchaseSource.Menu, MinigamesMode.NoMinigames)]
    [InlineData(false, PurchaseSource.NoCoinsSplash, MinigamesMode.Ad)]
    public void ClosingBuyCoinsOffersAdModeOnlyFromTheNoCoinsSplashWithoutAnyMinigames(bool adMinigames, PurchaseSource source, MinigamesMode mode)
    {
        Play.Start();
        Configuration.Instance.adMinigames = adMinigames;
        GameContext.GameLogic.MinigamesMode = mode;
        Popups.buyCoinsPopup.Show(source);

        Play.Click("BuyCoinsPopupClose");
        Engine.Run(0.6f);

        Assert.False(Popups.adModePopup.IsShowing);
        Assert.False(Popups.buyCoinsPopup.IsShowing);
    }

    /// <summary>
    /// Reads the UILabel text of the named scene object; GameObject.Find returns null when no such
    /// object exists, so the call then throws.
    /// </summary>
    private static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// A purchase paid in the store whose app stopped before reporting it fulfilled.
    /// </summary>
    private static void LeaveUnfulfilled(string sku)
    {
        // The empty callback leaves the purchase paid in the store but never fulfilled, and
        // payment is switched off straight after.
        Metro.setPurchasesPaid(true);
        Metro.requestProductPurchase(sku, (r, e) => { });
        Metro.setPurchasesPaid(false);
    }
}
