/// <summary>
/// Has no members, so everything it does is inherited from AnimatedPopup.
/// </summary>
public class PopupWithButton : AnimatedPopup
{
}
