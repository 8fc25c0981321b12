/// <summary>
/// 도움 하위 상세 주제 데이터
/// </summary>
public class helpToolInfo
{
    

        // 로딩용 키 값, 문자열로 테이블을 대조시킴
        public long code;

    public long category;
    public long subCategory;
    public long title;
    public string dd1 = string.Empty; 
    
}
