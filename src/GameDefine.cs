/// <summary>
/// Nests Status.EquipSlotType, whose explicit values 1, 2, 3 and 9 leave gaps that no member names.
/// </summary>
public class GameDefine
{
    public class Status
    {
        public enum EquipSlotType
        {
            Weapon = 1,
            Armor = 2,
            Spec = 3,
            Mine = 9,
        }
    }
}
