/*
 * Tracks one loaded asset bundle and its asset, with a reference count that Unload lowers.
 */
using UnityEngine;

public class AssetBundleInfo
{
    public AssetBundle assetBundle;
    public Object asset;
    public AssetType assetType;
    public int referencedCount;
    public bool downloading;

    /// <summary>
    /// Returns true while references remain and force is false; otherwise it unloads. Example: a
    /// count of 2 drops to 1 and returns true.
    /// </summary>
    public bool Unload(bool force, bool unloadAllLoadedObjects)
    {
        --referencedCount;
        if (force == false && referencedCount > 0)
            return true;

        if (assetBundle != null)
            assetBundle.Unload(unloadAllLoadedObjects);
        assetBundle = null;
        asset = null;
        return false;
    }
}
