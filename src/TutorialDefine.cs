/// <summary>
/// Groups the one-time tutorial talk ids, each with an explicitly fixed value.
/// </summary>
public class TutorialDefine
{
    public enum oneTimeTalk
    {
        Upgrade = 113,
        Upgrading = 117,
    }
}
