/*
 * Shows and hides a panel by playing named clips on a legacy Animation, and raises Hided once the
 * panel is hidden. Show activates the view and plays the show clip. When pauseTime is set, Show
 * freezes the game by setting Time.timeScale to 0 and drives the clip with an unscaled-time
 * coroutine, and HideCoroutine sets the scale back to 1 after the hide clip. IsShowing turns true
 * in Show and false only at the end of HideCoroutine, just before Hided fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimatedPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animatedComponent;

    [SerializeField]
    protected UIButton closeButton;

    [SerializeField]
    protected bool pauseTime;

    [SerializeField]
    protected GameObject view;

    [SerializeField]
    protected string hideAnimationName = "Hide Fall";

    [SerializeField]
    protected string showAnimationName = "Show Fall";

    public virtual bool IsShowing { get; protected set; }

    public event Action Hided;

    protected virtual void Start()
    {
        if (this.closeButton != null)
        {
            EventDelegate.Set(this.closeButton.onClick, this.Hide);
        }
    }

    public virtual void Hide()
    {
        base.StartCoroutine(this.HideCoroutine());
    }

    public virtual void Show()
    {
        this.IsShowing = true;
        this.view.SetActive(true);
        // Cancels a hide still in progress, so its later SetActive(false) cannot close the popup
        // that is now being shown.
        base.StopAllCoroutines();
        if (!this.pauseTime)
        {
            this.animatedComponent.Play(this.showAnimationName);
        }
        else
        {
            this.animatedComponent.Stop();
            Time.timeScale = 0f;
            base.StartCoroutine(this.animatedComponent.PlayAnimationIgnoreTimeScaleCoroutine(this.showAnimationName));
        }
    }

    protected IEnumerator HideCoroutine()
    {
        if (!this.pauseTime)
        {
            // If no state with the hide clip name exists, the view is hidden at once without
            // waiting.
            if (this.animatedComponent[this.hideAnimationName] != null)
            {
                float length = this.animatedComponent[this.hideAnimationName].clip.length;
                this.animatedComponent.Play(this.hideAnimationName);
                yield return new WaitForSeconds(length);
            }
        }
        else
        {
            if (this.animatedComponent[this.hideAnimationName] != null)
            {
                yield return base.StartCoroutine(this.animatedComponent.PlayAnimationIgnoreTimeScaleCoroutine(this.hideAnimationName));
            }
            // This runs even when the hide clip is missing, so a paused popup still restores
            // normal time when it hides.
            Time.timeScale = 1f;
        }
        this.view.SetActive(false);
        this.IsShowing = false;
        this.OnHided();
    }

    protected void OnHided()
    {
        Action action = this.Hided;
        if (action != null)
        {
            action();
        }
    }
}
