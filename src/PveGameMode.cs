/// <summary>
/// The challenge stage is the extermination game, whose hero enters at the map's third position.
/// </summary>
public static class PveGameMode
{
    public const PVEGameType Challenge = PVEGameType.extermination;
}
