// Stand-in for Unity's device and settings classes (no real device here): a 1280x720 screen with
// 2 GB of memory, keys pressed through Engine.PressKey, and PlayerPrefs kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 2048; }
        }
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index)
        {
            Debug.Log("QualitySettings.SetQualityLevel: " + index);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Values live in memory for the run, so there is nothing to write.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        /// <summary>
        /// Prints the message and keeps it in Engine.Logged.
        /// </summary>
        public static void Log(object message)
        {
            var text = message == null ? "Null" : message.ToString();
            System.Console.WriteLine(text);
            Engine.Logged.Add(text);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}
