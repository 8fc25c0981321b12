/// <summary>
/// Ok and Ok_CallBack both equal 10000, the same value as EMessageBoxType.Common, so one switch
/// cannot use both as separate cases.
/// </summary>
public static class MessageBoxType
{
    public const int Ok = 10000;
    public const int Ok_CallBack = 10000;
}
