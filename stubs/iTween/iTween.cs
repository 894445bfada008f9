// Stand-in for the iTween animation library's camera fade (no renderer here): the fade object is a
// plain GameObject and the fade itself is only logged.
using UnityEngine;

public static class iTween
{
    public static GameObject CameraFadeAdd()
    {
        Debug.Log("iTween.CameraFadeAdd");
        return new GameObject("iTween Camera Fade");
    }

    public static void CameraFadeTo(float amount, float time)
    {
        Debug.Log("iTween.CameraFadeTo: " + amount + ", " + time);
    }
}
