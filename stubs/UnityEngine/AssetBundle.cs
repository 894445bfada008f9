// Stand-in for Unity's UnityEngine.AssetBundle (real bundles are built by the Unity editor): the
// stand-in's bundle file is UTF-8 text naming one asset a line, and each asset is a blank
// placeholder prefab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private readonly HashSet<string> assetNames;
        private readonly List<Object> loadedAssets = new List<Object>();

        private AssetBundle(IEnumerable<string> assetNames)
        {
            this.assetNames = new HashSet<string>(assetNames);
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            var request = new AssetBundleCreateRequest();
            var lines = Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
            request.finish = () => request.assetBundle = new AssetBundle(lines);
            return request;
        }

        public bool Contains(string name)
        {
            return assetNames.Contains(name);
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            request.finish = () =>
            {
                // Only GameObject requests yield an asset in this stub, and any other type leaves
                // it null; Unity also loads other asset types, such as textures, by name.
                if (Contains(name) && type == typeof(GameObject))
                {
                    request.asset = Engine.Placeholder(name);
                    loadedAssets.Add(request.asset);
                }
            };
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                loadedAssets.ForEach(Destroy);
            }
            Destroy(this);
        }
    }
}
