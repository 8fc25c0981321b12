public class PVEDefinition
{
    public const int HERO1 = 0;
    public const int HERO2 = 1;
    public const int HERO3 = 2;
    public const int HEROMAXCOUNT = 3;

    /// <summary>
    /// WATING is 0, the value the start mode begins with, so the first countdown is not refused.
    /// </summary>
    public enum PVE_GAME_START_STATE
    {
        WATING,
        READY,
    }

    public static class HERO_STATE
    {
        public const HeroManageSystem.HERO_STATE HS_IDLE = HeroManageSystem.HERO_STATE.STANDBY;
    }
}
