/// <summary>
/// Holds one equipInfo row, stored under its code in equipInfoTable's dataMap.
/// </summary>
public class equipInfo
{
	public long code;
	public long equipItem;
	public long rewardSet;
	public long ability;
}
