/// <summary>
/// Gives the name player1 to SSGPlayerType.Player1 as a compile-time constant.
/// </summary>
public static class PLAYER_TYPE
{
    public const SSGPlayerType player1 = SSGPlayerType.Player1;
}
