/// <summary>
/// The short field names are the keys a serializer writes, so renaming one changes the stored
/// format.
/// </summary>
[System.Serializable]
public struct AddMonsterInfo
{
    /// <summary>
    /// targetMapId
    /// </summary>
    public int tm;
    /// <summary>
    /// monsterPackageId
    /// </summary>
    public int mp;
}
