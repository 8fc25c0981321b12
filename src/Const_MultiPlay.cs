/// <summary>
/// Two compile-time counts, MAX_HERO_NUM 3 and MAX_PLAYER_NUM 2, which are inlined into callers.
/// </summary>
public class Const_MultiPlay
{
    public const int MAX_HERO_NUM = 3;
    public const int MAX_PLAYER_NUM = 2;
}
