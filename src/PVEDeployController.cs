public class PVEDeployController
{
    /// <summary>
    /// Values are the reset types of InGameDeckData.ResetInGameDeckData.
    /// </summary>
    public enum PveDeployType
    {
        ALL = 0,
        HERO = 1,
        UNIT = 2,
    }
}
