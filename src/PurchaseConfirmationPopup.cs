/*
 * Confirmation popup that shows itself and then writes the purchased value, formatted with the
 * invariant culture, so 1500 shows as 1500.
 */
using System.Globalization;
using UnityEngine;

public class PurchaseConfirmationPopup : AnimatedPopup
{
    [SerializeField]
    protected UILabel label;

    public void Show(long value)
    {
        base.Show();
        this.label.text = value.ToString(CultureInfo.InvariantCulture);
    }
}
