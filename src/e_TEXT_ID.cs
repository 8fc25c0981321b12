/// <summary>
/// The ids are sparse and explicit, running from 11 to 20098, not sequential.
/// </summary>
public enum e_TEXT_ID
{
    Sort_ATK = 11,
    Sort_HP = 24,
    Sort_AtkType = 110,
    Sort_Level = 113,
    Sort_Cost = 114,
    Sort_Racial = 117,
    SYSTEM = 10000,
    PVPCONTENTS_WARNING = 20098,
}
