/// <summary>
/// Adds no members, so it behaves exactly as AnimatedPopup does.
/// </summary>
public class ExitConfirmationPopup : AnimatedPopup
{
}
