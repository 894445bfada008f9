/// <summary>
/// Where the buy coins popup was opened from.
/// </summary>
public enum PurchaseSource
{
    Menu,
    NoCoinsSplash
}
