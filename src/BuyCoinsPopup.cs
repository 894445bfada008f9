/*
 * Coin shop with six price buttons. Show(source) fills each label with the store price of its
 * product, remembers where the purchase was requested from, and opens the popup. A price button
 * reports a click event, starts the purchase with that source and hides. Buttons map to products
 * in reverse order: coins1Button buys Coins_6 and coins6Button buys Coins_1, and the labels filled
 * in Show follow the same mapping.
 */
using UnityEngine;

public class BuyCoinsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton coins1Button;

    [SerializeField]
    protected UILabel coins1Label;

    [SerializeField]
    protected UIButton coins2Button;

    [SerializeField]
    protected UILabel coins2Label;

    [SerializeField]
    protected UIButton coins3Button;

    [SerializeField]
    protected UILabel coins3Label;

    [SerializeField]
    protected UIButton coins4Button;

    [SerializeField]
    protected UILabel coins4Label;

    [SerializeField]
    protected UIButton coins5Button;

    [SerializeField]
    protected UILabel coins5Label;

    [SerializeField]
    protected UIButton coins6Button;

    [SerializeField]
    protected UILabel coins6Label;

    [SerializeField]
    protected AnimatedAlpha animatedAlpha;

    private PurchaseSource currentSource;

    /// <summary>
    /// Does not call base.Start, so the close button is bound to CloseButtonClick instead of plain
    /// Hide.
    /// </summary>
    protected override void Start()
    {
        if (this.closeButton != null)
        {
            EventDelegate.Set(this.closeButton.onClick, this.CloseButtonClick);
        }
        PaymentManager manager = PaymentManager.Instance;
        EventDelegate.Set(this.coins1Button.onClick, delegate
        {
            this.BuyCoins(this.coins1Label, manager.Coins_6);
        });
        EventDelegate.Set(this.coins2Button.onClick, delegate
        {
            this.BuyCoins(this.coins2Label, manager.Coins_5);
        });
        EventDelegate.Set(this.coins3Button.onClick, delegate
        {
            this.BuyCoins(this.coins3Label, manager.Coins_4);
        });
        EventDelegate.Set(this.coins4Button.onClick, delegate
        {
            this.BuyCoins(this.coins4Label, manager.Coins_3);
        });
        EventDelegate.Set(this.coins5Button.onClick, delegate
        {
            this.BuyCoins(this.coins5Label, manager.Coins_2);
        });
        EventDelegate.Set(this.coins6Button.onClick, delegate
        {
            this.BuyCoins(this.coins6Label, manager.Coins_1);
        });
    }

    private void CloseButtonClick()
    {
        // Offers the ad-mode popup only when the shop was opened from the out-of-coins splash, ad
        // minigames are off in the configuration and the current game runs without minigames.
        if (!Configuration.Instance.adMinigames && this.currentSource == PurchaseSource.NoCoinsSplash && GameContext.GameLogic.MinigamesMode == MinigamesMode.NoMinigames)
        {
            PopupsManager.Instance.adModePopup.Show();
        }
        this.Hide();
    }

    public void Show(PurchaseSource source)
    {
        PaymentManager instance = PaymentManager.Instance;
        // When the payment manager is not initialised, the call does nothing and the popup stays
        // closed.
        if (instance.IsInited)
        {
            this.currentSource = source;
            this.InitializeLabel(instance.Coins_6, this.coins1Label);
            this.InitializeLabel(instance.Coins_5, this.coins2Label);
            this.InitializeLabel(instance.Coins_4, this.coins3Label);
            this.InitializeLabel(instance.Coins_3, this.coins4Label);
            this.InitializeLabel(instance.Coins_2, this.coins5Label);
            this.InitializeLabel(instance.Coins_1, this.coins6Label);
            this.Show();
            // Sets animatedAlpha to fully visible after Show has started.
            this.animatedAlpha.alpha = 1f;
        }
    }

    private void BuyCoins(UILabel label, string sku)
    {
        this.SendEvent(label);
        PaymentManager.Instance.Purchase(sku, this.currentSource);
        this.Hide();
    }

    private void InitializeLabel(string sku, UILabel label)
    {
        label.text = PaymentManager.Instance.GetProductPriceById(sku);
    }

    private void SendEvent(UILabel label)
    {
        // The event name carries the label's displayed price, so a label reading 1.99 sends
        // click_product_1.99.
        SlibBridge.SendEvent(string.Format("click_product_{0}", label.text));
    }
}
