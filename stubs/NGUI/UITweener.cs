// Stand-in for NGUI's UITweener (NGUI can't be had here): moves a factor between 0 and 1 over
// duration seconds, hands the eased value to OnUpdate, and executes onFinished at either end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut
    }

    public Method method;

    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float direction = 1f;

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.factor = 0f;
        tween.direction = 1f;
        tween.enabled = true;
        return tween;
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = 0f;
        Sample(factor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        var value = factor;
        if (method == Method.EaseIn)
        {
            value = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - factor));
        }
        else if (method == Method.EaseOut)
        {
            value = (float)Math.Sin(0.5 * Math.PI * factor);
        }
        OnUpdate(value, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected void Update()
    {
        // Steps by Time.deltaTime, so this stub halts while Time.timeScale is 0, whereas NGUI's
        // tweener ignores time scale by default; it also has no delay or looping style.
        factor = Mathf.Clamp01(factor + direction * (duration > 0f ? Time.deltaTime / duration : 1f));
        var finished = direction > 0f ? factor >= 1f : factor <= 0f;
        Sample(factor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
