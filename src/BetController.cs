using UnityEngine;

/// <summary>
/// The game scene's bet controls; the hiding animation is on the same object.
/// </summary>
public class BetController : MonoBehaviour
{
    public void ShowHidingAnimation()
    {
        animation.Play();
    }

    public void StopHidingAnimation()
    {
        animation.Stop();
    }
}
