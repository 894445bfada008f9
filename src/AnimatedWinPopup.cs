using System.Globalization;
using UnityEngine;

public class AnimatedWinPopup : AnimatedPopup
{
    [SerializeField]
    protected UILabel label;

    public virtual void Show(long value)
    {
        Show();
        label.text = value.ToString(CultureInfo.InvariantCulture);
    }
}
