/*
 * Advertises another game. Show activates this object, fills the name and icon from SlibBridge's
 * last sync info, plays the "Open" clip on tryNewSlot and plays a sound. The install button raises
 * InstallButtonClick, hides the popup and calls LaunchSync(true); the close button only hides it.
 * Hiding plays "Hide" on this object's own Animation, deactivates the object once the clip length
 * has passed, then raises Hided.
 */
using System;
using System.Collections;
using UnityEngine;

public class BonusGamePopup : MonoBehaviour
{
    [SerializeField]
    protected UIButton closeButton;

    [SerializeField]
    protected UIButton installButton;

    [SerializeField]
    protected UITexture slotsIcon;

    [SerializeField]
    protected UILabel slotsName;

    [SerializeField]
    protected Animation tryNewSlot;

    public event Action InstallButtonClick;

    public event Action Hided;

    private void OnHided()
    {
        Action action = this.Hided;
        if (action != null)
        {
            action();
        }
    }

    protected void SetSyncInfo()
    {
        SyncGameInfo lastSyncInfo = SlibBridge.Instance.LastSyncInfo;
        // With no sync info, the name and icon keep whatever they showed before.
        if (lastSyncInfo != null)
        {
            this.slotsName.text = lastSyncInfo.name;
            if (lastSyncInfo.texture != null)
            {
                this.slotsIcon.mainTexture = lastSyncInfo.texture;
            }
            else
            {
                // The texture may arrive later, so UpdateTexture waits for it and sets the icon
                // once it is there.
                base.StartCoroutine(this.UpdateTexture(lastSyncInfo));
            }
        }
    }

    private IEnumerator UpdateTexture(SyncGameInfo info)
    {
        // Polls once per frame with no timeout; Hide's StopAllCoroutines ends the wait if the
        // popup closes first.
        while (info.texture == null)
        {
            yield return null;
        }
        this.slotsIcon.mainTexture = info.texture;
    }

    protected void FireInstallButtonClickEvent()
    {
        Action action = this.InstallButtonClick;
        if (action != null)
        {
            action();
        }
    }

    protected void Hide()
    {
        // Also stops a running show animation and any texture wait before the hide starts.
        base.StopAllCoroutines();
        base.StartCoroutine(this.AnimateAndHide(base.animation, "Hide"));
    }

    protected IEnumerator AnimateAndHide(Animation component, string animationName)
    {
        component.Play(animationName);
        yield return new WaitForSeconds(component[animationName].length);
        component.gameObject.SetActive(false);
        this.OnHided();
    }

    protected virtual void Start()
    {
        GameObjectUtility.SetEventDelegate(this.closeButton, this.OnCloseButtonClick);
        GameObjectUtility.SetEventDelegate(this.installButton, this.OnInstallButtonClick);
    }

    protected virtual void OnCloseButtonClick()
    {
        this.Hide();
    }

    protected virtual void OnInstallButtonClick()
    {
        this.FireInstallButtonClickEvent();
        this.Hide();
        SlibBridge.Instance.LaunchSync(true);
    }

    public virtual void Show()
    {
        base.gameObject.SetActive(true);
        this.SetSyncInfo();
        base.StartCoroutine(this.AnimateAndShow(this.tryNewSlot, "Open"));
        MasterAudio.PlaySound("Ad Popup Sound");
    }

    protected IEnumerator AnimateAndShow(Animation component, string animationName)
    {
        component.gameObject.SetActive(true);
        component.Play(animationName);
        yield return new WaitForSeconds(component[animationName].length);
    }
}
