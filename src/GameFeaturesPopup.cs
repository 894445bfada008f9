/*
 * Shows itself on Start, once per loaded scene, until the player ticks the do-not-show toggle; the
 * choice is stored in PlayerPrefs under a key built from the scene.
 */
using UnityEngine;

public class GameFeaturesPopup : AnimatedPopup
{
    [SerializeField]
    protected UIToggle dontShowNextTimeToggle;

    protected override void Start()
    {
        base.Start();
        // A missing key reads as 0, so a scene not seen before shows the popup.
        if (PlayerPrefs.GetInt(this.GetPlayerPrefsKey(), 0) <= 0)
        {
            this.Show();
        }
    }

    private string GetPlayerPrefsKey()
    {
        return string.Format("GameFeaturesPopup{0}", ScenesManager.Instance.LoadedScene);
    }

    public override void Hide()
    {
        base.Hide();
        if (this.dontShowNextTimeToggle.value)
        {
            // Written when the hide starts, not after the hide animation.
            PlayerPrefs.SetInt(this.GetPlayerPrefsKey(), 1);
            PlayerPrefs.Save();
        }
    }
}
