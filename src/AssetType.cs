/// <summary>
/// Asset type.
/// </summary>
public enum AssetType
{
    /// <summary>
    /// The numbering follows declaration order from 0. Inserting a member above another renumbers
    /// that member.
    /// </summary>
    GameObject,
    Texture,
    Audio,
}
