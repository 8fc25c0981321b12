/// <summary>
/// One record per country entry. The field names are the column names a loader must match exactly.
/// </summary>
public class countryInfo
{
    public long code; // 국기리스트
    public string icon = string.Empty; // 나라별명
    public string country = string.Empty;
    public string dd = string.Empty; // 스프라이트 코드
}
