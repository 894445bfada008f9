// Stand-in for the Android Native plugin's Google+ button annotation style.
public enum AN_PlusBtnAnnotation
{
    ANNOTATION_BUBBLE
}
