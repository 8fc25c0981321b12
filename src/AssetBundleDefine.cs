/// <summary>
/// Holds constant strings for asset bundle handling: one file extension and folder-style bundle
/// name prefixes, each ending in a slash so a name can be appended directly. Being const, the
/// values are copied into any code that uses them at compile time, so changing one means rebuilding
/// that code too.
/// </summary>
public static class AssetBundleDefine
{
    /// <summary>
    /// Carries its own leading dot, so callers append it without adding one.
    /// </summary>
    public const string AssetBundleExtension = ".unity3d";

    //AssetBundle Name
    public const string CharacterAssetBundleName = "character/";
    public const string SoundAssetBundleName = "sound/";
    public const string SoundBGMAssetBundleName = "soundBGM/";
    public const string EffectAssetBundleName = "effect/";
    public const string TextureAssetBundleName = "texture/";
    public const string UIAssetBundleName = "ui/";

    public const string MapAssetBundleName = "map/";
    public const string MapObjectAssetBundleName = "mapobject/";
    public const string AnimationAssetBundleName = "animation/";

    public const string Graphic_Char_Eff_AssetBundleName = "graphicdata/character/effect/";
    public const string Graphic_Char_Mat_AssetBundleName = "graphicdata/character/material/";
    public const string Graphic_Char_Mod_AssetBundleName = "graphicdata/character/model/";

    public const string Graphic_Map_Abl_AssetBundleName = "graphicdata/map/ableplan/";
    public const string Graphic_Map_Mat_AssetBundleName = "graphicdata/map/materials/";
    /// <summary>
    /// A prefix match on this path also matches the materials path below it.
    /// </summary>
    public const string Graphic_Map_Mod_AssetBundleName = "graphicdata/map/model/";
    public const string Graphic_Map_Mod_Mat_AssetBundleName = "graphicdata/map/model/materials/";
    public const string Graphic_Map_Tex_AssetBundleName = "graphicdata/map/texture/";

    public const string Graphic_MapObj_AssetBundleName = "graphicdata/mapobject/";
    public const string Graphic_MapObj_Mat_AssetBundleName = "graphicdata/mapobject/materials/";

}
