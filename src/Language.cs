/// <summary>
/// Each name is also the folder of that language under Localization.
/// </summary>
public enum Language
{
    EN
}
