using UnityEngine;

public static class Logger
{
    /// <summary>
    /// Logs "[TAG] message", the message formatted from format and args.
    /// </summary>
    public static void LogFormat(string format, string tag, params object[] args)
    {
        Debug.Log("[" + tag + "] " + string.Format(format, args));
    }
}
