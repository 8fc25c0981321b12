/// <summary>
/// 도움 데이터
/// </summary>
public class helpInfo
{
    /// <summary>
    /// helpInfoTable keys rows by this field, and rows lacking a code column get 0.
    /// </summary>
    public long


	code;
	public string DD1 = string.Empty; 
    public string category = string.Empty; 
    public string title = string.Empty; 
    public string contents = string.Empty; 
}
