/// <summary>
/// Holds the message box type enum, where Type_Ok has the value 10000.
/// </summary>
public class UIMessageBox
{
    public enum MessageBoxType
    {
        Type_Ok = 10000,
    }
}
