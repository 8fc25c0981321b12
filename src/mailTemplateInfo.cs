/// <summary>
/// 우편 템플릿 데이터
/// </summary>
public class mailTemplateInfo
{
    /// <summary>
    /// mailTemplateInfoTable keys each row by this value, so duplicate codes keep only the last row
    /// read.
    /// </summary>
    public long

	code; 
    public string type = string.Empty; 
    public string dd1 = string.Empty; 
    public long langCode1; 
    public string dd2 = string.Empty; 
    public long langCode2; 
    public string langType = string.Empty; 

    
}
