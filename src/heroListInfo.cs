/// <summary>
/// 영웅 모집 데이터
/// </summary>
public class heroListInfo
{
    /// <summary>
    /// Key in the table's dataMap. It is filled from the column named exactly "code".
    /// </summary>
    public long 

		code; 
    public long reward; 
    public long chance; 
    public long duration; 
    public string rewardType = string.Empty; 
    
}
