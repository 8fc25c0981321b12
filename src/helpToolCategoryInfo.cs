/// <summary>
/// 도움 하위 카테고리 데이터
/// </summary>
public class helpToolCategoryInfo
{
    

        // 로딩용 키 값, 문자열로 테이블을 대조시킴
        public long code;

    public string category = string.Empty; 
    public string dd1 = string.Empty; 
    
}
