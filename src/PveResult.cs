/// <summary>
/// Gives the name Victory to the PVE win end state as a constant.
/// </summary>
public static class PveResult
{
    public const PVESTEPENDSTATE Victory = PVESTEPENDSTATE.STATE_WIN;
}
