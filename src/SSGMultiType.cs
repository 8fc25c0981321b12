/// <summary>
/// Exposes SSGNetworkGamePlayType.Single under the constant name SINGLE for callers.
/// </summary>
public static class SSGMultiType
{
    public const SSGNetworkGamePlayType SINGLE = SSGNetworkGamePlayType.Single;
}
