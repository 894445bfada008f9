/*
 * Overlays a native plus button on an animated popup and keeps it aligned with a scene anchor
 * while the show animation plays. The button is created once, placed at buttonPosition's screen
 * point on each frame, and hidden a few frames after the popup starts hiding. Clicking the button
 * hides this popup and then shows step3Popup.
 */
using System.Collections;
using UnityEngine;

public class GooglePlusButtonPopup : AnimatedPopup
{
    [SerializeField]
    private Transform buttonPosition;

    [SerializeField]
    private AnimatedPopup step3Popup;

    private AN_PlusButton plusButton;

    private Camera cameraComponent;

    public override void Show()
    {
        base.Show();
        base.StartCoroutine(this.ShowButtonCoroutine());
    }

    private IEnumerator ShowButtonCoroutine()
    {
        this.ShowButton();
        while (this.animatedComponent.isPlaying)
        {
            yield return null;
            this.UpdateButtonPosition();
        }
    }

    private void UpdateButtonPosition()
    {
        Vector3 vector = this.CameraComponent.WorldToScreenPoint(this.buttonPosition.position);
        // Converts Unity's bottom-left screen point to top-left pixel coordinates with fixed
        // offsets: at screen height 1080 and point (500, 700), the button goes to (414, 356).
        int x = (int)vector.x - 86;
        int y = Screen.height - (int)vector.y - 24;
        this.plusButton.SetPosition(x, y);
    }

    private Camera CameraComponent
    {
        get
        {
            if (this.cameraComponent == null)
            {
                this.cameraComponent = NGUITools.FindCameraForLayer(base.gameObject.layer);
            }
            return this.cameraComponent;
        }
    }

    private void ShowButton()
    {
        if (this.plusButton == null)
        {
            // The button is built once and reused; later Shows only call Show on the existing
            // button.
            string link = "https://market.android.com/details?id=" + SlibBridge.GetPackageName();
            this.plusButton = new AN_PlusButton(link, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
            this.UpdateButtonPosition();
            this.plusButton.ButtonClicked += this.ButtonClicked;
        }
        this.plusButton.Show();
    }

    public override void Hide()
    {
        base.Hide();
        base.StartCoroutine(this.HideButton());
    }

    private IEnumerator HideButton()
    {
        // Waits four frames before hiding the native button.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        if (this.plusButton != null)
        {
            this.plusButton.Hide();
        }
    }

    private void ShowNextStep()
    {
        // Unsubscribes itself so step3Popup opens once per click, not on every later hide.
        this.Hided -= this.ShowNextStep;
        this.step3Popup.Show();
    }

    private void ButtonClicked()
    {
        this.Hided += this.ShowNextStep;
        this.Hide();
    }
}
