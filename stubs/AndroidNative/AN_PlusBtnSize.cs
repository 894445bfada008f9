// Stand-in for the Android Native plugin's Google+ button size.
public enum AN_PlusBtnSize
{
    SIZE_STANDARD
}
