/// <summary>
/// Nests ItemSlot with the explicit values 3 and 4, so casts from the ints 3 and 4 name these
/// slots.
/// </summary>
public class EquipReferences
{
    public enum ItemSlot
    {
        ACCESSORY1 = 3,
        ACCESSORY_2 = 4,
    }
}
