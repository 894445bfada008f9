/*
 * Grants a fixed coin amount set in the inspector. Start shows the amount on the label, and the
 * button adds those coins through the UI bridge's coins controller and hides the popup.
 */
using UnityEngine;

public class GiftPopup : AnimatedPopup
{
    [SerializeField]
    protected int gift;

    [SerializeField]
    protected UILabel giftLabel;

    [SerializeField]
    protected UIButton button;

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(this.button.onClick, this.ButtonClick);
        this.giftLabel.text = this.gift.ToString();
    }

    private void ButtonClick()
    {
        CoinsController coinsController = this.GetCoinsController();
        // Without a bridge or controller no coins are added, but the popup still closes.
        if (coinsController != null)
        {
            coinsController.AddCoins(this.gift);
        }
        this.Hide();
    }

    private CoinsController GetCoinsController()
    {
        UIBridge instance = UIBridge.Instance;
        if (instance != null && instance.coinsController != null)
        {
            return instance.coinsController;
        }
        return null;
    }
}
