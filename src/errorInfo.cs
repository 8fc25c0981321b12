/// <summary>
/// One errorInfo row, filled by field name from errorInfoTable's columns.
/// </summary>
public class errorInfo
{
	public long code;
	public string process = string.Empty;
	public string dd1 = string.Empty;
	public string dd2 = string.Empty;
	public string dd21 = string.Empty;
}
