/// <summary>
/// Message box type codes as int constants: Common is 10000 and Error is 10001.
/// </summary>
public static class EMessageBoxType
{
    public const int Common = 10000;
    public const int Error = 10001;
}
