/// <summary>
/// Two object kinds numbered by declaration order: CHARACTER is 0 and RESOURCE is 1.
/// </summary>
public enum E_GAME_OBJECT_TYPE
{
    CHARACTER,
    RESOURCE,
}
