/// <summary>
/// Empty subclass: it inherits every member from AnimatedPopup unchanged.
/// </summary>
public class RatePopup : AnimatedPopup
{
}
