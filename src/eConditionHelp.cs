/// <summary>
/// Two explicit members, 2 and 3; the default value 0 names neither.
/// </summary>
public enum eConditionHelp
{
    HERO_ENCHANT = 2,
    UNIT_ENCHANT = 3,
}
