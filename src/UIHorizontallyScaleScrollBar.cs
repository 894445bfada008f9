using UnityEngine;

/// <summary>
/// A bar filled by scaling its foreground along x. Value keeps what was set, even beyond 1; the
/// bar shows it clamped to 0..1.
/// </summary>
public class UIHorizontallyScaleScrollBar : MonoBehaviour
{
    [SerializeField]
    protected Transform foreground;

    private float value;

    public float Value
    {
        get { return value; }
        set
        {
            this.value = value;
            var scale = foreground.localScale;
            foreground.localScale = new Vector3(Mathf.Clamp01(value), scale.y, scale.z);
        }
    }
}
