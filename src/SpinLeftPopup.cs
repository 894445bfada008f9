/*
 * Tween popup that shows the remaining free-spin count from the game logic.
 */
using System.Globalization;
using UnityEngine;

public class SpinLeftPopup : Popup
{
    [SerializeField]
    protected UILabel label;

    public override void Show()
    {
        // Hiding first means base.Show replays the tweens from the start when the popup is already
        // visible.
        if (this.IsShowing)
        {
            this.Hide();
        }
        base.Show();
        int freeSpinsCount = GameContext.GameLogic.FreeSpinsCount;
        this.label.text = freeSpinsCount.ToString(CultureInfo.InvariantCulture);
    }
}
