/*
 * Runs a sequence of popup steps: Show opens step1, and once Start has run, step1 hiding opens
 * step2. IsShowing is true while any of the three steps is visible.
 */
using UnityEngine;

public class GooglePlusPopup : MonoBehaviour
{
    [SerializeField]
    protected AnimatedPopup step1;

    [SerializeField]
    protected AnimatedPopup step2;

    [SerializeField]
    protected AnimatedPopup step3;

    public bool IsShowing
    {
        get
        {
            return this.step1.IsShowing || this.step2.IsShowing || this.step3.IsShowing;
        }
    }

    protected void Start()
    {
        this.step1.Hided += this.step2.Show;
    }

    public void Show()
    {
        this.step1.Show();
    }
}
