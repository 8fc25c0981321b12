/// <summary>
/// Offers the OK message box type as the int constant 10000.
/// </summary>
public class UIPanel_MessageBox
{
    public static class Type
    {
        public const int OK = 10000;
    }
}
