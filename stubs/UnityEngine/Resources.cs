// Stand-in for Unity's UnityEngine.Resources and TextAsset (no asset database here): assets are the
// files under the program's Resources folder; a text file is a TextAsset, a .prefab file a blank
// placeholder prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            Object asset;
            if (!cache.TryGetValue(path, out asset))
            {
                var folder = Path.Combine(Root, Path.GetDirectoryName(path));
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                asset = file == null ? null : LoadFile(file);
                cache[path] = asset;
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in cache.Where(p => p.Value == assetToUnload).ToArray())
            {
                cache.Remove(pair.Key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(1) { finish = cache.Clear };
        }

        private static Object LoadFile(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (Path.GetExtension(file) == ".prefab")
            {
                return Engine.Placeholder(name);
            }
            // Every file that is not a prefab loads as a TextAsset here; Unity loads each asset as
            // its own type, such as a texture.
            return new TextAsset(File.ReadAllText(file)) { name = name };
        }
    }

    public sealed class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
