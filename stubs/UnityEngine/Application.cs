// Stand-in for Unity's UnityEngine.Application (no real player here): levels load through Engine's
// registered scene builders.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        MetroPlayerX86,
        WP8Player
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return Engine.Platform; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static bool isLoadingLevel
        {
            get { return Engine.IsLoadingLevel; }
        }

        /// <summary>
        /// The level is in place at the start of the next frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return new AsyncOperation(2, true) { finish = () => Engine.LoadScene(name) };
        }
    }
}
