/// <summary>
/// Plain data holder with four long fields and one string field that starts empty.
/// </summary>
public class helpInfo
{
	public long code;
	public long category;
	public long subCategory;
	public long title;
	public string dd1 = string.Empty;
}
