/// <summary>
/// Nests the FeeType enum, whose two members have explicit codes.
/// </summary>
public class WebFeeDefine
{
    public enum FeeType
    {
        Diamond = 103,
        Honor = 104,
    }
}
