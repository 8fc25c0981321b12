/// <summary>
/// Record with a long code, two long parameters and five string fields that start out empty.
/// </summary>
public class skillConditionInfo
{
public long code;
public long param1;
public long param2;
public string name = string.Empty;
public string criteriaType = string.Empty;
public string param0 = string.Empty;
public string param3 = string.Empty;
public string DD1 = string.Empty;


    public skillConditionInfo()
    {
    }
}
