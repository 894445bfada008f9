// Stand-in for the Slib cross-promotion service's data about the promoted game.
using UnityEngine;

public class SyncGameInfo
{
    public string name;

    public Texture2D texture;

    public Texture2D splashTexture;
}
