// Stand-in for the Slib cross-promotion and analytics service (no service here): events and launches
// are logged, and the sync data is whatever the host sets in LastSyncInfo.
using UnityEngine;

public class SlibBridge
{
    private static readonly SlibBridge instance = new SlibBridge();

    public static SlibBridge Instance
    {
        get { return instance; }
    }

    public SyncGameInfo LastSyncInfo { get; set; }

    /// <summary>
    /// The two flags are not looked at: the data counts as ready once the host has given it.
    /// </summary>
    public bool IsSyncDataReady(bool first, bool second)
    {
        return LastSyncInfo != null;
    }

    public void LaunchSync(bool startPreload)
    {
        Debug.Log("SlibBridge.LaunchSync: " + startPreload);
    }

    public static void SendEvent(string eventName)
    {
        Debug.Log("SlibBridge.SendEvent: " + eventName);
    }

    public static void SendEvent(string eventName, int value)
    {
        Debug.Log("SlibBridge.SendEvent: " + eventName + ", " + value);
    }

    public static string GetPackageName()
    {
        return "com.example.slots";
    }
}
