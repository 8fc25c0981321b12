/// <summary>
/// Plain record holding a long code and three long values.
/// </summary>
public class rewardInfo
{
	public long code;
	public long winCount;
	public long gold;
	public long goldHottime;
};
