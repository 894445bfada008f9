/*
 * Offer popup whose six labels show store prices in direct order, from coins1Label for Coins_1
 * through coins6Label for Coins_6. Its single free button raises BuyCoinsButtonClick and then
 * hides. Prices are refreshed on every Show.
 */
using System;
using UnityEngine;

public class BuyCoinsPopupFirstTime : AnimatedPopup
{
    [SerializeField]
    protected UILabel coins1Label;

    [SerializeField]
    protected UILabel coins2Label;

    [SerializeField]
    protected UILabel coins3Label;

    [SerializeField]
    protected UILabel coins4Label;

    [SerializeField]
    protected UILabel coins5Label;

    [SerializeField]
    protected UILabel coins6Label;

    [SerializeField]
    protected UIButton freeButton;

    private PaymentManager manager;

    public event Action BuyCoinsButtonClick;

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(this.freeButton.onClick, this.BuyCoins);
    }

    public override void Show()
    {
        // Fetched here, not in Start: Show may run before Start.
        this.manager = PaymentManager.Instance;
        // If the manager is not initialised, the labels keep their old text, but the popup is
        // still shown.
        if (this.manager.IsInited)
        {
            this.InitializeLabel(this.manager.Coins_1, this.coins1Label);
            this.InitializeLabel(this.manager.Coins_2, this.coins2Label);
            this.InitializeLabel(this.manager.Coins_3, this.coins3Label);
            this.InitializeLabel(this.manager.Coins_4, this.coins4Label);
            this.InitializeLabel(this.manager.Coins_5, this.coins5Label);
            this.InitializeLabel(this.manager.Coins_6, this.coins6Label);
        }
        base.Show();
    }

    protected void OnBuyCoinsButtonClick()
    {
        Action action = this.BuyCoinsButtonClick;
        if (action != null)
        {
            action();
        }
    }

    private void BuyCoins()
    {
        // Listeners run before the hide coroutine starts.
        this.OnBuyCoinsButtonClick();
        this.Hide();
    }

    private void InitializeLabel(string sku, UILabel label)
    {
        // Repeats the initialisation check, so any other call also leaves the label unchanged when
        // the manager is not ready.
        if (this.manager.IsInited)
        {
            label.text = this.manager.GetProductPriceById(sku);
        }
    }
}
