/*
 * Tween-driven popup. Show activates the view and plays every tween forward, and Hide plays them
 * in reverse. The view is deactivated and Hided is raised from the tween finish callback. A
 * positive showTime hides the popup automatically that many seconds after the last Show.
 */
using System;
using UnityEngine;

public class Popup : MonoBehaviour
{
    [SerializeField]
    protected float showTime;

    [SerializeField]
    protected bool reverseTweenOnHide = true;

    [SerializeField]
    protected UITweener[] tweens;

    [SerializeField]
    protected GameObject view;

    private float startTime;

    public bool IsShowing { get; private set; }

    public event Action Hided;

    protected virtual void Start()
    {
        EventDelegate eventDelegate = new EventDelegate(this.OnTweenFinish);
        foreach (UITweener tween in this.tweens)
        {
            // Clear removes any other onFinished listeners set on these tweens.
            tween.onFinished.Clear();
            tween.onFinished.Add(eventDelegate);
        }
    }

    protected virtual void Update()
    {
        // With showTime 3 and Show at time 10, the popup hides on the first frame after time 13;
        // calling Show while the popup is visible restarts the count.
        if (this.IsShowing && this.showTime > 0f && Time.time - this.startTime > this.showTime)
        {
            this.Hide();
        }
    }

    public virtual void Hide()
    {
        if (this.IsShowing)
        {
            this.IsShowing = false;
            if (this.tweens.Length > 0 && this.reverseTweenOnHide)
            {
                foreach (UITweener tween in this.tweens)
                {
                    tween.Play(false);
                }
            }
            else
            {
                // Without tweens, or when reversing is off, the view closes at once.
                this.OnTweenFinish();
            }
        }
    }

    public virtual void OnTweenFinish()
    {
        // Forward tweens also finish here, so this check keeps them from closing a popup that is
        // showing.
        if (!this.IsShowing)
        {
            this.view.SetActive(false);
            this.OnHided();
        }
    }

    public virtual void Show()
    {
        if (!this.IsShowing)
        {
            this.IsShowing = true;
            this.view.SetActive(true);
            foreach (UITweener tween in this.tweens)
            {
                tween.ResetToBeginning();
                tween.Play(true);
            }
        }
        this.startTime = Time.time;
    }

    protected virtual void OnHided()
    {
        Action action = this.Hided;
        if (action != null)
        {
            action();
        }
    }
}
