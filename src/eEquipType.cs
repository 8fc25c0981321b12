/// <summary>
/// Members start at 1, so the default value 0 names no type.
/// </summary>
public enum eEquipType
{
    WEAPON = 1,
    ARMOR = 2,
    ACCESSORY = 3,
}
