/// <summary>
/// Static class holding a single int constant, None, equal to -1.
/// </summary>
public static class eDailyPlayCode
{
    public const int None = -1;
}
