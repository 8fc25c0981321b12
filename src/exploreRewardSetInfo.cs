/*
 * One exploreRewardSetInfo row, filled by field name and stored under code by its table.
 */
using System.Collections.Generic;
public class exploreRewardSetInfo
{
	public long code;
	public int equipAmount;
	public List<long> equip = new List<long>();
	public List<int> equipRatio = new List<int>();
	public string DD1 = string.Empty;
}
