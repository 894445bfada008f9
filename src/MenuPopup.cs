/// <summary>
/// Declares nothing of its own; all its behaviour comes from AnimatedPopup.
/// </summary>
public class MenuPopup : AnimatedPopup
{
}
