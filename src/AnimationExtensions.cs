using System.Collections;
using UnityEngine;

public static class AnimationExtensions
{
    /// <summary>
    /// Plays the clip on real time, so it runs while Time.timeScale is 0; ends at once when there
    /// is no such clip.
    /// </summary>
    public static IEnumerator PlayAnimationIgnoreTimeScaleCoroutine(this Animation animation, string clipName)
    {
        var state = animation[clipName];
        if (state == null)
        {
            yield break;
        }
        animation.Play(clipName);
        var startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < state.length)
        {
            state.time = Time.realtimeSinceStartup - startTime;
            yield return null;
        }
        state.time = state.length;
    }
}
