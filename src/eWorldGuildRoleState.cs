/// <summary>
/// Members are 1, 2 and 9, and the default value 0 is unnamed.
/// </summary>
public enum eWorldGuildRoleState
{
    VICEMASTER = 1,
    MASTER = 2,
    JOIN_REQUEST = 9,
}
