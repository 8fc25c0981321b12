/// <summary>
/// Nests ItemCode, whose only member HERO_CUP is 10.
/// </summary>
public class ItemKind
{
    public enum ItemCode
    {
        HERO_CUP = 10,
    }
}
