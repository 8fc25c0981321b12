/// <summary>
/// Exposes GameNetworkState.NotConnected as the constant eNETWORK_STATE_DISCONNECTED.
/// </summary>
public static class eNETWORK_STATE
{
    public const GameNetworkManager.GameNetworkState eNETWORK_STATE_DISCONNECTED = GameNetworkManager.GameNetworkState.NotConnected;
}
