/// <summary>
/// Nests HotStat, whose single member Open is fixed at 1, so 0 names no member.
/// </summary>
public class HotTime
{
    public enum HotStat
    {
        Open = 1,
    }
}
