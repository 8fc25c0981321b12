/// <summary>
/// Single mode is the one-player stage game.
/// </summary>
public static class GAME_MODE
{
    public const SSGGameMode SINGLE_MODE = SSGGameMode.GamePVE;
}
