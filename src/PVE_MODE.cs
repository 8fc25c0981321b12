/// <summary>
/// Exposes SSGGameMode.GamePVE under the constant name NORMAL for callers.
/// </summary>
public static class PVE_MODE
{
    public const SSGGameMode NORMAL = SSGGameMode.GamePVE;
}
