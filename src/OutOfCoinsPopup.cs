/*
 * Out-of-coins notice whose buy button hides the popup and then raises BuyCoinsButtonClick.
 */
using System;
using UnityEngine;

public class OutOfCoinsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buyCoinsButton;

    public event Action BuyCoinsButtonClick;

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(this.buyCoinsButton.onClick, this.BuyCoinsClick);
    }

    private void BuyCoinsClick()
    {
        // Runs HideCoroutine directly rather than Hide, and passes it before the event callback
        // into one LinearMultyAction.
        new LinearMultyAction(
            new CoroutineAction(this, this.HideCoroutine()),
            new FunctionalityAction(this.OnButtonClick)).Execute();
    }

    private void OnButtonClick()
    {
        Action action = this.BuyCoinsButtonClick;
        if (action != null)
        {
            action();
        }
    }
}
