/// <summary>
/// Nests VungleType, an enum whose two members take the default values 0 and 1.
/// </summary>
public class Constants
{
    public enum VungleType
    {
        Play,
        Play2,
    }
}
