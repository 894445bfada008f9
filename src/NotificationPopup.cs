/// <summary>
/// An AnimatedPopup subclass with an empty body, adding no behaviour.
/// </summary>
public class NotificationPopup : AnimatedPopup
{
}
