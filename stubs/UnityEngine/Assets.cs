// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest, AssetBundleRequest and Caching: a bundle file that exists opens, and its assets are the blank placeholders that Resources gives for art.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Resources.Load(name, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        /// <summary>
        /// Unloads nothing here.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            Complete();
        }

        public Object asset { get; }
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// Every bundle reports no dependencies and a default Hash128 here.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            return new string[0];
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return new Hash128();
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static bool ClearCache()
        {
            return true;
        }
    }
}
