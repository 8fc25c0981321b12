/// <summary>
/// One helpCategoryInfo row, filled by field name and keyed by code in helpCategoryInfoTable.
/// </summary>
public class helpCategoryInfo
{
	public long code;
	public string category = string.Empty;
	public string dd1 = string.Empty;
}
