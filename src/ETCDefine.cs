/// <summary>
/// Holds the int constant -1, reached as ETCDefine.Invalide.Integer.
/// </summary>
public class ETCDefine
{
    public static class Invalide
    {
        public const int Integer = -1;
    }
}
