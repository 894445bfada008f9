/*
 * Intro popup for free spins: after the base popup shows the value, it activates the one artwork
 * object that matches 10, 15 or 30 spins.
 */
using UnityEngine;

public class FreeSpinIntro : AnimatedWinPopup
{
    [SerializeField]
    protected GameObject amount10;

    [SerializeField]
    protected GameObject amount15;

    [SerializeField]
    protected GameObject amount30;

    public override void Show(long value)
    {
        base.Show(value);
        // Exactly one amount object is active for 10, 15 or 30. Any other count, such as 20,
        // leaves all three inactive while the base popup still shows.
        switch (value)
        {
            case 10L:
                this.amount10.SetActive(true);
                this.amount15.SetActive(false);
                this.amount30.SetActive(false);
                break;
            case 15L:
                this.amount15.SetActive(true);
                this.amount10.SetActive(false);
                this.amount30.SetActive(false);
                break;
            case 30L:
                this.amount15.SetActive(false);
                this.amount10.SetActive(false);
                this.amount30.SetActive(true);
                break;
            default:
                this.amount10.SetActive(false);
                this.amount15.SetActive(false);
                this.amount30.SetActive(false);
                break;
        }
    }
}
