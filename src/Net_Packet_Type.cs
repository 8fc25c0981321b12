/// <summary>
/// Ids of the packets the client receives. The relay hands on the peer's packets unchanged, so each
/// relayed type has the id the peer sends it with.
/// </summary>
public enum Net_Packet_Type : ushort
{
    Pack_Ping = 1,
    Pack_RegisterOK = 101,
    Pack_Complete = 102,
    Pack_CancelOK = PacketDefine.PK_GM_CANCEL_OK_S2C,
    Pack_OtherCancel = PacketDefine.PK_GM_OTHER_CANCEL_S2C,
    Pack_EnterOK = PacketDefine.PK_GM_ENTER_OK_S2C,
    Pack_GameStart = PacketDefine.PK_GM_START_S2C,
    Pack_GameOtherOut = PacketDefine.PK_GM_GAME_OTHER_OUT_S2C,
    Pack_GameOverOK = PacketDefine.PK_GM_GAME_OVER_OK_S2C,
    Pack_RelayReady = PacketDefine.PK_GM_READY_RELAY_COMMAND_C2S,
    Pack_RelayCommand = PacketDefine.PK_GM_RELAY_COMMAND_C2S,
    Pack_PingRelay = 115,
    Pack_PingRelayOK = 116,
    Pack_Re_EnterOK = 119,
    Pack_Other_Connect = 120,
    Pack_RP_DataCheck = PacketDefine.PK_GM_RELAY_DATA_CHECK,
    Pack_RP_DataCheckOK = PacketDefine.PK_GM_RELAY_DATA_CHECK_OK,
    Pack_RP_AlertNotice = PacketDefine.PK_GM_RELAY_ALERT_NOTICE,
    Pack_RP_RequestTurn = PacketDefine.PK_GM_RELAY_TURN_REQ,
    Pack_RP_ResponseTurn = PacketDefine.PK_GM_RELAY_TURN_RES,
    Pack_RP_RequestTurnRange = PacketDefine.PK_GM_RELAY_TURN_RANGE_REQ,
    Pack_RP_ResponseTurnRange = PacketDefine.PK_GM_RELAY_TURN_RANGE_RES,
    Pack_RP_Pass = PacketDefine.PK_GM_RELAY_PASS,
    Pack_Error = 10000,
}
