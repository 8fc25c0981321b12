/// <summary>
/// Nests PLAYER_TYPE, numbered by declaration order: PLAYER is 0 and ENEMY is 1.
/// </summary>
public class MatchTypeDefine
{
    public enum PLAYER_TYPE
    {
        PLAYER,
        ENEMY,
    }
}
