/// <summary>
/// One compile-time constant, LOBBY_HERO_SLOT_MAX, set to 3.
/// </summary>
public static class Define
{
    public const int LOBBY_HERO_SLOT_MAX = 3;
}
