/// <summary>
/// Ids of the match and relay packets. Ping 1, Register 100, RegisterOK 101, Complete 102,
/// Cancel 103, RelayPing 115, RelayPingOK 116, ReEnterOK 119, OtherConnect 120 and Error 10000 are
/// written as numbers in their packet classes; these take the free ids around them.
/// </summary>
public enum PacketDefine : ushort
{
    PK_GM_CANCEL_OK_S2C = 104,
    PK_GM_OTHER_CANCEL_S2C = 105,
    PK_GM_ENTER_C2S = 106,
    PK_GM_ENTER_OK_S2C = 107,
    PK_GM_READY_C2S = 108,
    PK_GM_START_S2C = 109,
    PK_GM_GAME_OTHER_OUT_S2C = 110,
    PK_GM_GAME_OVER_C2S = 111,
    PK_GM_GAME_OVER_OK_S2C = 112,
    PK_GM_READY_RELAY_COMMAND_C2S = 113,
    PK_GM_RELAY_COMMAND_C2S = 114,
    PK_GM_RE_ENTER_C2S = 117,
    PK_GM_RELAY_DATA_CHECK = 118,
    PK_GM_RELAY_DATA_CHECK_OK = 121,
    PK_GM_RELAY_ALERT_NOTICE = 122,
    PK_GM_RELAY_TURN_REQ = 123,
    PK_GM_RELAY_TURN_RES = 124,
    PK_GM_RELAY_TURN_RANGE_REQ = 125,
    PK_GM_RELAY_TURN_RANGE_RES = 126,
    PK_GM_RELAY_PASS = 127,
}
