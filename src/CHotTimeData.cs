/// <summary>
/// Names the PvP hot-time kinds as fixed numbers 0 to 2, nested in an otherwise empty class.
/// </summary>
public class CHotTimeData
{
    public enum PVPHOTTIME_INFO
    {
        NORMAL = 0,
        HONOR = 1,
        POINT = 2,
    }
}
