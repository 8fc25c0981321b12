/// <summary>
/// Holds one token entry: a code, prtHeroCode and a DD1 string.
/// </summary>
public class tokenInfo
{
	public long code;
	public long prtHeroCode;
	public string DD1 = string.Empty;
}
