// Stand-in for the MasterAudio sound manager (no audio device here): each call is only logged.
using UnityEngine;

public static class MasterAudio
{
    public static void PlaySound(string soundName)
    {
        Debug.Log("MasterAudio.PlaySound: " + soundName);
    }

    public static void FadeOutAllOfSound(string soundName, float fadeTime)
    {
        Debug.Log("MasterAudio.FadeOutAllOfSound: " + soundName + ", " + fadeTime);
    }

    public static void ChangePlaylistByName(string playlistName)
    {
        Debug.Log("MasterAudio.ChangePlaylistByName: " + playlistName);
    }
}
