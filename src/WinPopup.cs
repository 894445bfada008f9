using UnityEngine;

public class WinPopup : AnimatedWinPopup
{
    /// <summary>
    /// Hides at once: no hide animation and no Hided. A pausing popup that was showing unpauses.
    /// </summary>
    public void ForceHide()
    {
        StopAllCoroutines();
        if (IsShowing && pauseTime)
        {
            Time.timeScale = 1f;
        }
        view.SetActive(false);
        IsShowing = false;
    }
}
