/// <summary>
/// 제조 데이터
/// </summary>
public class makingInfo
{
    /// <summary>
    /// Key used when this record is stored. It is filled from the column named exactly "code", and
    /// is 0 if absent.
    /// </summary>
    public long 

		code; 
    public int param; 
    public string DD1 = string.Empty; 
    
}
