/// <summary>
/// Two members, YES = 3 and NO = 4; zero and other values are unnamed.
/// </summary>
public enum eWorldGuildJoinState
{
    YES = 3,
    NO = 4,
}
