/*
 * Runs the client side of a PvP match over one TCP connection, which is held by a
 * NetworkTCPProcess component added at runtime. The client connects to a match server, registers
 * and waits for a room. It then reconnects to the relay address carried in the room-complete
 * packet and swaps lockstep turn data there. Every inbound buffer goes through
 * ParsingRecievedPacket, which switches on the leading 16-bit type, deserializes the matching
 * packet and moves the shared GameNetworkState forward while feeding UI panels, DataManager and
 * GameWorld. Update drives relay retries and keepalive pings from that state, and Start must run
 * before any send.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class GameNetworkManager : MonoBehaviour
{
    /// <summary>
    /// Set by DisconnetRoomWait and read once by Update, which shows the popup on the next frame
    /// and resets the value to None, so the message appears only once per disconnect.
    /// </summary>
    NetWorkPopup ePopupType;

    /// <summary>
    /// Singleton reference assigned in Awake; the last instance to wake wins, and Get returns null
    /// until some instance has woken.
    /// </summary>
    static GameNetworkManager m_Instance = null;
    /// <summary>
    /// Created in Start; bIsConnected and every Send method dereference it, so they must not be
    /// called before Start has run.
    /// </summary>
    NetworkTCPProcess m_TCPModule;

    /// <summary>
    /// Remembered by DoRelayConnent so that DoRelayReconnect and DoRelayReconnectPlaying can dial
    /// the relay again without another room-complete packet.
    /// </summary>
    string m_relayAddress = string.Empty;
    int m_relayPort;

    public enum NetWorkPopup
    {

        None = 0,
        Disconnet_RoomWait,// 매치화면 끊김
    }

    /// <summary>
    /// Changed only through ChangeGameNetworkState. The path followed by the handlers is RegisterOK
    /// to Login_Done, Complete to Room_Complete, a relay connect to Room_Wait, EnterOK to
    /// Game_Play, and GameStart to Game_Playing. Cancel, game over and errors drop back to
    /// NotConnected.
    /// </summary>
    public enum GameNetworkState
    {
        NotConnected = 0,                       // 연결 안됨.
        ServerConnecting = 1,                   // 서버로 연결 중..
        ServerConnected = 2,                    // 서버로 연결 됨.
        Login_Done = 3,                         // 로그인 완료.
        Room_Wait = 4,                          // 방 매칭 대기 중..
        Room_Complete = 5,                      // 방 매칭 완료.
        Game_Play = 6,                          // 인 게임 대기 중..
        Game_Playing = 7,                       // 인 게임 중...
        To_Lobby = 8,
    }

    /// <summary>
    /// Written into relayData.m_relayType by SendRelayReady and SendRelayCommand and read back in
    /// RecvRelay; only Command carries a command stream.
    /// </summary>
    public enum GameRelayPacketType
    {
        IMReady = 0,                            // 유저의 Lockstep Ready 통신임을 알림.
        Command = 1,                            // 유저의 Lockstep Ready + Command 통신임을 알림.
    }

    public static GameNetworkManager Get()
    {
        return m_Instance;
    }

    /// <summary>
    /// Reads the socket state directly, so it can differ from eGameNetworkState; DisconnetRoomWait,
    /// for example, sets NotConnected without closing the socket.
    /// </summary>
    public bool bIsConnected
    {
        get
        {
            return m_TCPModule.IsConnected;
        }
    }

    /// <summary>
    /// Cleared when GameStart arrives and set when GameOverOK arrives, so during a match it tells
    /// whether the server has already sent the result.
    /// </summary>
    public bool bRecieveGameOver = false;

    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// The component is added here and its receive callback is pointed at ParsingRecievedPacket, so
    /// every inbound packet flows through that single method.
    /// </summary>
    void Start()
    {
        m_TCPModule = gameObject.AddComponent(typeof(NetworkTCPProcess)) as NetworkTCPProcess;
        m_TCPModule.RegisterRecieveCallBack(ParsingRecievedPacket);

        m_PingTravelTime = new Stopwatch();

        // Every slot must be filled here, because SendTravelTimePing and the ping handler index
        // the array without null checks.
        for (int i = 0; i < m_nTravelCheckMax; i++)
        {
            m_TravelStopWatch[i] = new Stopwatch();
        }
    }

    float fSendTimer = 0.0f;
    /// <summary>
    /// Each frame this shows a queued disconnect popup, retries the relay or sends keepalive pings
    /// outside the gameplay scene, and tracks the local IP text.
    /// </summary>
    void Update()
    {
        // The popup is raised here rather than in DisconnetRoomWait itself; the flag is reset
        // before opening the box so the message shows once, and any visible matching panel cancels
        // its search.
        if (ePopupType == NetWorkPopup.Disconnet_RoomWait)
        {
            ePopupType = NetWorkPopup.None;
            UI.OpenMessageBox(10001, LocalizationManager.Instance.GetTextValue(21400, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true, true, false, param =>
            {
            });

            UI.GetPanel<UIPanel_PVPBattleMatching>(panel =>
            {
                if (panel != null && panel.IsVisible())
                {
                    panel.SearchingCancel();
                }
            });
        }

        // Retries and pings run only outside SceneGamePlay; inside that scene this block does
        // nothing and reconnects go through DoRelayReconnectPlaying.
        if (SceneManager.GetActiveScene().name.CompareTo("SceneGamePlay") != 0)
        {
            if (!m_TCPModule.IsConnected)
            {
                // While the socket is down in Game_Play or Room_Wait, a relay reconnect starts
                // once fSendTimer passes one second. At 60 frames per second that is about 61
                // frames. DelayConnect sets Game_Play when a connect fails, so failures keep this
                // retry loop going.
                if (eGameNetworkState == GameNetworkState.Game_Play ||
                    eGameNetworkState == GameNetworkState.Room_Wait)
                {
                    fSendTimer += Time.deltaTime;

                    if (fSendTimer > 1.0f) {
                        fSendTimer = 0.0f;
                        DoRelayReconnect();
                    }
                }
            }
            else
            {
                // While connected in any state except Game_Play and NotConnected, a ping goes out
                // each time fSendTimer passes m_pingTerm. The same timer is shared with the retry
                // branch above, so switching branches carries the leftover time over.
                if (eGameNetworkState != GameNetworkState.Game_Play &&
                    eGameNetworkState != GameNetworkState.NotConnected)
                {
                    fSendTimer += Time.deltaTime;

                    if (fSendTimer > m_TCPModule.m_pingTerm)
                    {
                        m_TCPModule.SendPing();
                        fSendTimer = 0.0f;
                    }
                }
            }
        }

        #region IP 변경 체크..
        // The value "at" marks that no address has been read yet; the first non-null ipAddress
        // replaces it, and after that the next check keeps preMyIP equal to the current address.
        if(preMyIP.CompareTo("at") == 0)        // 초기 Untiy 시작할 때, Network.player.ipAddress가 0.0.0.0 이 뜨면서 에러가 나서, 일정 시점으로 가서 체크하도록 함. 
                                                // 체크 시점이 게임 시작이어도 되는데.. 일단 ip 체크 시점임으로 여기에 두도록 함.
        {
            if (Network.player.ipAddress != null)
            {
                preMyIP = Network.player.ipAddress;
            }
        }

        if(preMyIP.CompareTo(Network.player.ipAddress) != 0)
        {
            preMyIP = Network.player.ipAddress;
        }
        #endregion
    }

    /// <summary>
    /// One stopwatch serves two measurements: a relay ping round trip (SendRelayPing to
    /// PingRelayOK) and the time from GameStart to DataCheckOK. A new StartStopWatch restarts
    /// whichever measurement is in progress.
    /// </summary>
    Stopwatch m_PingTravelTime;
    void StartStopWatch()
    {
        m_PingTravelTime.Reset();
        m_PingTravelTime.Start();
    }
    /// <summary>
    /// Returns the whole milliseconds since the last StartStopWatch; Reset in StartStopWatch makes
    /// each measurement begin from zero.
    /// </summary>
    long StopStopWatch()
    {
        m_PingTravelTime.Stop();
        return m_PingTravelTime.ElapsedMilliseconds;
    }

    GameNetworkState m_eGameNetworkState = GameNetworkState.NotConnected;

    public GameNetworkState eGameNetworkState
    {
        get { return m_eGameNetworkState; }
    }

    /// <summary>
    /// The only writer of the state field; nothing is notified, so Update and the other callers see
    /// changes by polling eGameNetworkState.
    /// </summary>
    void ChangeGameNetworkState(GameNetworkState eState)
    {
        m_eGameNetworkState = eState;
    }


    /// <summary>
    /// Closes the TCP module first and then marks NotConnected. GoSceneLogin and GoSceneLobby reuse
    /// it before loading their scene, and their bool parameter is ignored so that they match the
    /// message callback signature.
    /// </summary>
    public void Disconnect()
    {
        m_TCPModule.DisconnectHandler();
        ChangeGameNetworkState(GameNetworkState.NotConnected);
    }

    public void GoSceneLogin(bool param)
    {
        Disconnect();
        GameSceneManager.Instance.LoadScene("SceneLogin");
    }

    public void GoSceneLobby(bool param)
    {
        Disconnect();
        GameSceneManager.Instance.LoadScene("SceneMainMenu");
    }

    /// <summary>
    /// Only marks NotConnected and queues the popup for Update; the socket is left as it is.
    /// </summary>
    public void DisconnetRoomWait()
    {
        ChangeGameNetworkState(GameNetworkState.NotConnected);
        ePopupType = NetWorkPopup.Disconnet_RoomWait;
    }

    /// <summary>
    /// Number of travel-time pings per relay entry; it sizes both the stopwatch array and the
    /// result array, and bounds the index that comes back in a ping reply.
    /// </summary>
    const int m_nTravelCheckMax = 6; // 패킷 체크수
    Stopwatch[] m_TravelStopWatch = new Stopwatch[m_nTravelCheckMax];
    /// <summary>
    /// Round-trip milliseconds per ping slot; zero means no reply was recorded. The array is
    /// cleared on EnterOK and sorted in place by GetAverageTravelTime.
    /// </summary>
    int[] m_TravelTimes = new int[m_nTravelCheckMax];
    string preMyIP = "at";
    /// <summary>
    /// The packet type is the first 16 bits of the buffer. count stays zero, so each Deserialize
    /// parses from the start of the buffer, header included. Types without a case are ignored.
    /// </summary>
    void ParsingRecievedPacket(byte[] recvbuffer)
    {
        if (recvbuffer.Length <= 0)
        {
            return;
        }

        int count = 0;
        ushort packetType = (ushort)System.BitConverter.ToInt16(recvbuffer, count);

        switch (packetType)
        {
            case (ushort)Net_Packet_Type.Pack_Error:
                {

                    PacketError recvPack = new PacketError();
                    recvPack.Deserialize(recvbuffer, count);

                    // Server errors pause the world and use the in-game message inside
                    // SceneGamePlay, and a message box elsewhere. Codes of 1000 or more lead to
                    // the login scene and lower codes to the lobby: 1000 goes to login, 999 goes
                    // to the lobby.
                    if (SceneManager.GetActiveScene().name.CompareTo("SceneGamePlay") == 0)
                    {
                        GameWorld.Get().PauseWorld();
                        if (recvPack.error_code >= 1000)
                        {
                            UIInGameMessage.Get().OpenMessage(LocalizationManager.Instance.GetTextValue(10001, LanguageDefine.Type.Common, LanguageDefine.StringType.name)
                                                            , LocalizationManager.Instance.GetTextValue(recvPack.error_code, LanguageDefine.Type.Error, LanguageDefine.StringType.name), true, GoSceneLogin);
                        }
                        else
                        {
                            UIInGameMessage.Get().OpenMessage(LocalizationManager.Instance.GetTextValue(10001, LanguageDefine.Type.Common, LanguageDefine.StringType.name)
                                                            , LocalizationManager.Instance.GetTextValue(recvPack.error_code, LanguageDefine.Type.Error, LanguageDefine.StringType.name), true, GoSceneLobby);
                        }
                    }
                    else
                    {
                        string strMessage = LocalizationManager.Instance.GetTextValue(recvPack.error_code, LanguageDefine.Type.Error, LanguageDefine.StringType.name);
                        UI.OpenMessageBox(10001, strMessage, true, true, false, state =>
                        {
                            if (recvPack.error_code >= 1000)
                            {
                                GoSceneLogin(true);
                            }
                            else
                            {
                                GoSceneLobby(true);
                            }
                        });
                    }
                    Debug.Log(" Packet Error .... Error Code : " + recvPack.error_code);
                }
                break;
            case (ushort)Net_Packet_Type.Pack_Ping:
                {
                    PacketPing recvPack = new PacketPing();
                    recvPack.Deserialize(recvbuffer, count);
                    
                    // A TravelTime reply echoes the slot index in nParam1. Only a slot whose
                    // stopwatch is still running is recorded, so a duplicate reply after the first
                    // one stopped it changes nothing. For example, slot 2 answered after 80 ms
                    // stores 80 in m_TravelTimes[2].
                    if (recvPack.nType == (int)ePingType.TravelTime)
                    {
                        if (recvPack.nParam1 >= 0 && recvPack.nParam1 < m_nTravelCheckMax)
                        {
                            if (m_TravelStopWatch[recvPack.nParam1].IsRunning)
                            {
                                m_TravelStopWatch[recvPack.nParam1].Stop();
                                m_TravelTimes[recvPack.nParam1] = (int)m_TravelStopWatch[recvPack.nParam1].ElapsedMilliseconds;
                            }
                        }
                    }

                    Debug.Log("     Ping Packet   ");
                }
                break;

            // Registration accepted moves the state to Login_Done and refreshes the PvP lobby. A
            // visible matching panel is layered one depth above the lobby when the lobby is
            // visible, or at depth 2 otherwise.
            case (ushort)Net_Packet_Type.Pack_RegisterOK:
                {
                    PacketRegisterOK recvPack = new PacketRegisterOK();
                    recvPack.Deserialize(recvbuffer, count);

                    ChangeGameNetworkState(GameNetworkState.Login_Done);

                    UI.GetPanel<UIPanel_PVPBattleLobby>(panel => 
                    {
                        if (panel != null)
                        {
                            panel.MatchConnectAfter();
                            if (panel.IsVisible())
                            {
                                UI.GetPanel<UIPanel_PVPBattleMatching>(panel3 =>
                                {
                                    if (panel3 != null && panel3.IsVisible())
                                    {
                                        panel3.SetPanelChange_Main(panel.GetComponent<UIPanel>().depth + 1);
                                    }
                                });
                            }
                            else
                            {
                                UI.GetPanel<UIPanel_PVPBattleMatching>(panel3 =>
                                {
                                    if (panel3 != null && panel3.IsVisible())
                                    {
                                        panel3.SetPanelChange_Main(2);
                                    }
                                });
                            }
                        }
                        else if(panel == null)
                        {
                            // If the lobby panel is not loaded yet, it is created hidden through
                            // SetVisiblePanel and then given the same treatment, with the matching
                            // panel placed above its depth.
                            UI.SetVisiblePanel<UIPanel_PVPBattleLobby>(false, false, panel2 =>
                            {
                                if (panel2 != null)
                                {
                                    panel2.MatchConnectAfter();
                                    UI.GetPanel<UIPanel_PVPBattleMatching>(panel3 =>
                                    {
                                        if (panel3 != null && panel3.IsVisible())
                                        {
                                            panel3.SetPanelChange_Main(panel2.GetComponent<UIPanel>().depth + 1);
                                        }
                                    });

                                }
                            });
                        }
                    });
                }
                break;

            // RecvRoomComplete fills the enemy info and deck before DoRelayConnent starts the
            // relay handshake, so that m_PVPEnemyInfo is ready when GameStart later reads its side
            // and seed.
            case (ushort)Net_Packet_Type.Pack_Complete:
                {
                    PacketComplete recvPack = new PacketComplete();
                    recvPack.Deserialize(recvbuffer, count);

                    ChangeGameNetworkState(GameNetworkState.Room_Complete);
                    RecvRoomComplete(recvPack.recvComplete);
                    GlobalUserData.Get().lPVPGameID = recvPack.recvComplete.pvpid;

                    DoRelayConnent(recvPack.domainName, recvPack.serverport);

                    UI.GetPanel<UIPanel_PVPBattleMatching>(panel => 
                    {
                        if (panel != null)
                        {
                            panel.SetMatching();
                        }
                    });
                }
                break;
            // The state is marked NotConnected before the socket is closed, then the matching,
            // main UI and lobby panels are reset to their idle view.
            case (ushort)Net_Packet_Type.Pack_CancelOK:
                {
                    PacketCancelOK recvPack = new PacketCancelOK();
                    recvPack.Deserialize(recvbuffer, count);

                    ChangeGameNetworkState(GameNetworkState.NotConnected);
                    m_TCPModule.DisconnectHandler();

                    UI.GetPanel<UIPanel_PVPBattleMatching>(panel => 
                    {
                        if (panel != null)
                        {
                            panel.Callback_RoomOut();
                            panel.SearchingCancel();
                        }
                    });

                    UI.GetPanel<UIPanel_MainUI>(panel => 
                    {
                        if (panel != null && panel.IsVisible())
                        {
                            panel.RefreshSetting(false);
                        }
                    });

                    UI.GetPanel<UIPanel_PVPBattleLobby>(panel => 
                    {
                        if (panel != null && panel.IsVisible())
                        {
                            panel.RefreshSetting();
                        }
                    });
                }
                break;
            // The relay has accepted entry. Old travel times are cleared before the state becomes
            // Game_Play, and only a human match starts the timed pings. An AI match leaves all six
            // slots at zero, which GetAverageTravelTime turns into 10.
            case (ushort)Net_Packet_Type.Pack_EnterOK:
                {
                    PacketEnterOK recvPack = new PacketEnterOK();
                    recvPack.Deserialize(recvbuffer, count);

                    System.Array.Clear(m_TravelTimes, 0, m_TravelTimes.Length);
                    ChangeGameNetworkState(GameNetworkState.Game_Play);


                    // 전송시간 측정 패킷 시작..
                    if (!GlobalUserData.Get().dAI)
                    {
                        // Sends pings 0 to 5, 0.4 seconds apart; SendReady later condenses their
                        // replies into the travel time it reports.
                        StartCoroutine(SendTravelPing(0.4f));
                    }
                }
                break;

            // When the opponent gives up, the reaction depends on the scene being loaded. For the
            // main menu it shows a message and resets the direct-battle and matching UI. For
            // gameplay it flags a matching error and loads the main menu instead.
            case (ushort)Net_Packet_Type.Pack_OtherCancel:
                {
                    PacketOthercancel recvPack = new PacketOthercancel();
                    recvPack.Deserialize(recvbuffer, count);
                    ChangeGameNetworkState(GameNetworkState.NotConnected);
                    m_TCPModule.DisconnectHandler();
                    if (GameSceneManager.Instance.LoadAfterScene == "SceneMainMenu")
                    {
                        UI.OpenMessageBox(10000, 20084, true); //"상대유저가 대전을 포기 하였습니다.", 확인);
                        if(UI_DirectBattle.Get() != null)
                        {
                            UI_DirectBattle.Get().SetStart(false);
                            UI_DirectBattle.Get().SetVisible(true);
                        }

                        UI.GetPanel<UIPanel_PVPBattleMatching>(panel => 
                        {
                            if (panel != null)
                            {
                                panel.OnButtonClose();
                            }
                        });
                        UI.GetPanel<UIPanel_PVPBattleLobby>(panel => 
                        {
                            if (panel != null)
                            {
                                panel.RefreshSetting();
                            }
                        });
                    }
                    else if(GameSceneManager.Instance.LoadAfterScene == "SceneGamePlay")
                    {
                        DataManager.Instance.m_GameResultData.m_PVP_Matching_Error = true;
                        GameSceneManager.Instance.LoadScene("SceneMainMenu");
                    }
                }
                break;

            // Starts the deterministic PvP world from the enemy side, the enemy seed and the
            // travel time chosen by the server. It then sends our patch-data stamp for comparison
            // and starts the stopwatch that DataCheckOK stops.
            case (ushort)Net_Packet_Type.Pack_GameStart:
                {
                    PacketGameStart recvPack = new PacketGameStart();
                    recvPack.Deserialize(recvbuffer, count);

                    bRecieveGameOver = false;
                    GameWorldInterface.Get().StartPVPGameWorld((SSGPlayerType)DataManager.Instance.m_PVPEnemyInfo.m_Side, DataManager.Instance.m_PVPEnemyInfo.m_Seed, recvPack.nTravelTime);
                    SendRelayDataCheck(DataManager.Instance.m_LatestPatchDataTime);
                    ChangeGameNetworkState(GameNetworkState.Game_Playing);

                    StartStopWatch();
                    // 접속 성공함.
                }
                break;
            case (ushort)Net_Packet_Type.Pack_GameOtherOut:
                {
                    PacketGameOtherOut recvPack = new PacketGameOtherOut();
                    recvPack.Deserialize(recvbuffer, count);

                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT);
                }
                break;
            // Stores the result, with the AI flag when dAI is set, and marks that a PvP result
            // exists. It sets bRecieveGameOver before the state change and socket close, so
            // callers polling the flag see the match as finished.
            case (ushort)Net_Packet_Type.Pack_GameOverOK:
                {
                    PacketGameOverOK recvPack = new PacketGameOverOK();
                    recvPack.Deserialize(recvbuffer, count);

                    if (GlobalUserData.Get().dAI)
                    {
                        DataManager.Instance.m_RecvPvpInfo.SetData(recvPack.resultInfo, true);
                    }
                    else
                    {
                        DataManager.Instance.m_RecvPvpInfo.SetData(recvPack.resultInfo);
                    }

                    DataManager.Instance.m_GameResultData.m_PVP_Result = true;

                    bRecieveGameOver = true;
                    ChangeGameNetworkState(GameNetworkState.NotConnected);
                    m_TCPModule.DisconnectHandler();
                    // Recv로 전송되어온 승패여부 및 점수결산표는, DataManager!!! Get로 임시적으로만 가지고 있다가, 다음 씬 갈 때 옮겨놓을 것을 권장..
                }
                break;

            // A ready-only relay packet has no commands, so RecvRelay gets a null stream.
            case (ushort)Net_Packet_Type.Pack_RelayReady:
                {
                    PacketRelayReady recvPack = new PacketRelayReady();
                    recvPack.Deserialize(recvbuffer, count);

                    RecvRelay(recvPack.relayData, null);
                }
                break;
            case (ushort)Net_Packet_Type.Pack_RelayCommand:
                {
                    PacketRelayCommand recvPack = new PacketRelayCommand();
                    recvPack.Deserialize(recvbuffer, count);

                    RecvRelay(recvPack.relayData, recvPack.commandStream);
                    // The command stream is closed only after RecvRelay has read every command
                    // from it.
                    recvPack.commandStream.Close();
                }
                break;
            // The relay asks for a ping answer; the reply carries our current lockstep turn as its
            // index.
            case (ushort)Net_Packet_Type.Pack_PingRelay:
                {
                    PacketRelayPing recvPack = new PacketRelayPing();
                    recvPack.Deserialize(recvbuffer, count);

                    SendRelayPingOK(GameWorld.Get().nCurrentLockStepTurn);
                }
                break;
            // Pairs the echoed index with the milliseconds since SendRelayPing started the shared
            // stopwatch.
            case (ushort)Net_Packet_Type.Pack_PingRelayOK:
                {
                    PacketRelayPingOK recvPack = new PacketRelayPingOK();
                    recvPack.Deserialize(recvbuffer, count);

                    GameWorld.Get().RecieveCheckPingOK(recvPack.m_index, StopStopWatch());
                }
                break;

            // The peer asks for one turn. A reply goes out only when the ready data for that turn
            // exists and includes our own player's readiness; otherwise the request is only
            // logged.
            case (ushort)Net_Packet_Type.Pack_RP_RequestTurn:
                {
                    PacketRelayRequestTurn recvPack = new PacketRelayRequestTurn();
                    recvPack.Deserialize(recvbuffer, count);
                    Debug.Log("RelayRecv : PK_RP_RequestTurn : " + recvPack.nRequestTurn);
                    LockStepManager.LockStepTurnReady data = GameWorld.Get().GetReadyData(recvPack.nRequestTurn);
                    if(data != null)
                    {
                        // 보유중이므로, 커맨드 커맨드 보내줌.
                        if (data.CheckUserReady(GameWorld.Get().eUserPlayerType))
                        {
                            SendResponseCommand(recvPack.nRequestTurn);
                        }
                        else
                        {
                            Debug.Log("CheckUserReady == false");
                        }
                    }

                    if (data == null)
                    {
                        Debug.Log("data == null");
                    }
                }
                break;

            // Marks the turn ready for the sender with value 0, because this packet has no value
            // field. Commands are read only when the declared length is positive, which matches
            // SendResponseCommand leaving the stream unset for empty turns.
            case (ushort)Net_Packet_Type.Pack_RP_ResponseTurn:
                {
                    PacketRelayResponseTurn recvPack = new PacketRelayResponseTurn();
                    recvPack.Deserialize(recvbuffer, count);
                    Debug.Log("RelayRecv : PK_RP_ResponseTurn : " + recvPack.nResponseTurn);
                    SSGPlayerType ePlayerType = (SSGPlayerType)recvPack.playerType;
                    int nResponseTurn = recvPack.nResponseTurn;
                    int nFrameCnt = recvPack.nFrameCnt;
                    GameWorld.Get().SetReadyLockStepTurn(ePlayerType, nResponseTurn, 0/*요소없음.*/, nFrameCnt);
                    if (recvPack.nCommandDataLength > 0)
                    {
                        BinaryReader command = new BinaryReader(recvPack.commandStream);
                        GameWorld.Get().GetGameCommandManager().ReadCommand(command);
                        command.Close();
                        recvPack.commandStream.Close();
                    }
                }
                break;
            // Serves a range request in chunks of at most 75 turns, with the end exclusive. An end
            // of 0, or one past our last ready turn plus one, is clamped to that limit; the start
            // is clamped into 0 up to the end.
            case (ushort)Net_Packet_Type.Pack_RP_RequestTurnRange:
                {
                    PacketRelayRequestTurnRange recvPack = new PacketRelayRequestTurnRange();
                    recvPack.Deserialize(recvbuffer, count);

                    int nLastTurnEnd = GameWorld.Get().GetLastReadyTurn() + 1;
                    if (recvPack.nEndIndex == 0 || recvPack.nEndIndex > nLastTurnEnd)
                    {
                        recvPack.nEndIndex = nLastTurnEnd;
                    }

                    if (recvPack.nStartIndex < 0)
                    {
                        recvPack.nStartIndex = 0;
                    }

                    if (recvPack.nStartIndex > recvPack.nEndIndex)
                    {
                        recvPack.nStartIndex = recvPack.nEndIndex;
                    }

                    // Example: the last ready turn is 199, so the end becomes 200, and a start of
                    // 10 sends [10,85), [85,160) and [160,200). When start equals end, one empty
                    // range goes out and the loop stops, because nIndex already equals the end.
                    int nIndex = recvPack.nStartIndex;
                    while (true)
                    {
                        int nEnd = nIndex + 75;
                        if (nEnd > recvPack.nEndIndex)
                        {
                            nEnd = recvPack.nEndIndex;
                        }
                        SendRelayResponseRangeCommand(nIndex, nEnd);
                        nIndex = nEnd;

                        if (nIndex == recvPack.nEndIndex)
                        {
                            break;
                        }
                    }
                }
                break;

            // Existing commands in the range are removed first, so the incoming copy replaces them
            // rather than duplicating them.
            case (ushort)Net_Packet_Type.Pack_RP_ResponseTurnRange:
                {
                    PacketRelayResponseTurnRange recvPack = new PacketRelayResponseTurnRange();
                    recvPack.Deserialize(recvbuffer, count);
                    GameWorld.Get().GetGameCommandManager().RemoveRange(recvPack.nStartIndex, recvPack.nEndIndex);
                    List<int> frameCntList = new List<int>();
                    if (recvPack.nCommandDataLength > 0)
                    {
                        // The payload layout is end minus start frame counts followed by the
                        // commands, the same order SendRelayResponseRangeCommand writes. For
                        // [10,85) that is 75 ints before the commands.
                        BinaryReader reader = new BinaryReader(recvPack.commandStream);
                        for (int i = recvPack.nStartIndex; i < recvPack.nEndIndex; i++)
                        {
                            frameCntList.Add(reader.ReadInt32());
                        }
                        GameWorld.Get().GetGameCommandManager().ReadCommand(reader);
                        reader.Close();
                        recvPack.commandStream.Close(); 
                    }

                    // With no command data the frame array is empty and GotoLockStepTurn gets only
                    // the range.
                    GameWorld.Get().GotoLockStepTurn(recvPack.nStartIndex, recvPack.nEndIndex, frameCntList.ToArray());
                }
                break;

            // Compares the peer's patch-data timestamp string with our own and logs a mismatch
            // through GameNetworkDebug when that object exists; the match continues either way.
            case (ushort)Net_Packet_Type.Pack_RP_DataCheck:
                {
                    PacketRelayDataCheck recvPack = new PacketRelayDataCheck();
                    recvPack.Deserialize(recvbuffer, count);

                    if (recvPack.strDataTime.CompareTo(DataManager.Instance.m_LatestPatchDataTime) != 0)
                    {
                        if (GameNetworkDebug.Get() != null)
                        {
                            GameNetworkDebug.Get().LogCommon("DataSyncError!!! OtherData = " + recvPack.strDataTime);
                        }
                    }
                    else
                    {
                        Debug.Log("Identical Data!");
                    }

                    Debug.Log("Relay : PK_RP_DataCheck");
                }
                break;
            // Reports the milliseconds since GameStart called StartStopWatch, unless a relay ping
            // has restarted the watch in between.
            case (ushort)Net_Packet_Type.Pack_RP_DataCheckOK:
                {
                    PacketRelayDataCheckOK recvPack = new PacketRelayDataCheckOK();
                    recvPack.Deserialize(recvbuffer, count);

                    int totTime = (int)StopStopWatch();
                    Debug.Log(totTime);
                }
                break;
            // Only the emoticon pass type is handled; its value is forwarded as the rival emoticon
            // event, and any other pass ID is ignored.
            case (ushort)Net_Packet_Type.Pack_RP_Pass:
                {
                    PacketRelayPass recvPack = new PacketRelayPass();
                    recvPack.Deserialize(recvbuffer, count);

                    switch ((PacketRelayPassID)recvPack.packetRelayPassID)
                    {
                        case PacketRelayPassID.PK_RP_EMOTICON:
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_RIVAL_EMOTICON_SHOW, recvPack.emoticonType);
                            break;
                    }
                }
                break;

            // After a reconnect, requests every turn from the current lockstep turn onward; the
            // end of 0 lets the peer clamp to its own last ready turn plus one.
            case (ushort)Net_Packet_Type.Pack_Re_EnterOK:
                {
                    PacketReEnterOK recvPack = new PacketReEnterOK();
                    recvPack.Deserialize(recvbuffer, count);

                    Debug.Log("RCV : Pack_Re_EnterOK");
                    SendRelayRequestRangeCommand(GameWorld.Get().nCurrentLockStepTurn, 0);
                }
                break;
            // The opponent has reconnected to the relay; the game world is told through an event.
            case (ushort)Net_Packet_Type.Pack_Other_Connect:
                {
                    PacketOtherConnect recvPack = new PacketOtherConnect();
                    recvPack.Deserialize(recvbuffer, count);

                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_RECONNECT);
                    Debug.Log("RCV : Pack_Other_Connect");
                }
                break;
            // The notice's JSON text is passed unchanged to ALERT_NOTICE listeners.
            case (ushort)Net_Packet_Type.Pack_RP_AlertNotice:
                {
                    PacketRelayAlertNotice recvPack = new PacketRelayAlertNotice();
                    recvPack.Deserialize(recvbuffer, count);

                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.ALERT_NOTICE, recvPack.jsonData);
                }
                break;
        }
    }

    /// <summary>
    /// Text variant of SendPacket; both forward straight to the TCP module.
    /// </summary>
    public void SendPakcet(string message)
    {
        m_TCPModule.Send(message);
    }

    public void SendPacket(byte[] packet, int packSize)
    {
        m_TCPModule.Send(packet, packSize);
    }

    /// <summary>
    /// Reports a detected hack type through a ping packet, with HackSensing as the type and the
    /// hack enum in sParam1. Like the other senders, it assumes the serialized packet fits the
    /// 1024-byte buffer.
    /// </summary>
    public void SendPingSensingHack(GameWorld.HACK_TYPE eType)
    {
        byte[] pvppacket = new byte[1024];

        PacketPing packing = new PacketPing();
        packing.nType = (int)ePingType.HackSensing;
        packing.sParam1 = (short)eType;


        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }

    /// <summary>
    /// Coroutine that sends one ping per slot and waits fTerm after each. With 0.4 seconds the six
    /// pings span about 2.4 seconds, and replies may still arrive after it ends.
    /// </summary>
    IEnumerator SendTravelPing(float fTerm)
    {
        for (int i = 0; i < m_nTravelCheckMax; ++i)
        {
            SendTravelTimePing(i);
            yield return new WaitForSeconds(fTerm);
        }
    }

    /// <summary>
    /// Indexes outside 0 to 5 are dropped. The slot's stopwatch restarts right after sending, and
    /// the reply handler stops it.
    /// </summary>
    public void SendTravelTimePing(int nIndex)
    {
        if (nIndex < 0 || nIndex >= m_nTravelCheckMax)
        {
            return;
        }

        byte[] pvppacket = new byte[1024];

        PacketPing packing = new PacketPing();
        packing.nType = (int)ePingType.TravelTime;
        packing.nParam1 = nIndex;


        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);

        m_TravelStopWatch[nIndex].Reset();
        m_TravelStopWatch[nIndex].Start();
    }

    /// <summary>
    /// Sorts the round trips, drops the lowest and highest, averages the middle four, halves the
    /// result for one-way time and adds 10. For 60, 70, 80, 90, 100, 300 the middle sum is 340, and
    /// 340/(4*2)+10 gives 52 with integer division.
    /// </summary>
    int GetAverageTravelTime()
    {
        int averageTime = 0;
        int nCount = 0;
        // Sorting happens in place, so slot order in m_TravelTimes is lost after the first call;
        // later replies would land in the reordered array.
        System.Array.Sort(m_TravelTimes);
        foreach (int time in m_TravelTimes)
        {
            Debug.Log("m_TravelTimes " + time);
        }

        for (int i = 0; i < m_TravelTimes.Length - 1; ++i)
        {
            if (i > 0)
            {
                averageTime += m_TravelTimes[i];
                nCount += 1;
            }
        }
        if (nCount > 0)
        {
            averageTime = averageTime / (nCount * 2) + 10;

        }
        else
        {
            averageTime = 120;// 이 경우는 비정상. FundimentalData로 값 빠짐, 어떤 이유에서건 데이터 빠진 경우로 판단되어 임시 처리..
        }

        Debug.Log("averageTravelTime = " + averageTime);

        return averageTime;
    }

    /// <summary>
    /// Synchronous connect to the match server address stored in DataManager. The state moves
    /// through ServerConnecting to ServerConnected or back to NotConnected, and the connect result
    /// is returned. Unlike StartMatchServerConnect, there is no check of the current state first.
    /// </summary>
    public bool Send_ConnectServer()
    {
        bool result = false;

        ChangeGameNetworkState(GameNetworkState.ServerConnecting);

        string m_ConnectServerAddress = DataManager.Instance.m_RecvPvpServer.m_Address;
        int m_Port = DataManager.Instance.m_RecvPvpServer.m_Port;

        result = m_TCPModule.ConnectServer(m_ConnectServerAddress, m_Port);
        if (result)
        {
            ChangeGameNetworkState(GameNetworkState.ServerConnected);
        }
        else
        {
            ChangeGameNetworkState(GameNetworkState.NotConnected);
        }

        return result;
    }

    /// <summary>
    /// Connects to the match server for matchmaking and runs callBack only on success; a failure
    /// closes the indicator and shows a message.
    /// </summary>
    public void StartMatchServerConnect(EventDelegate callBack)
    {
        // Without a valid local info file, the player is prompted instead. Confirming deletes the
        // file and loads the login scene, and nothing connects.
        if (!GwFileUtil.Instance().CheckInfoFile())
        {
            UI.OpenMessageBox(10001, LocalizationManager.Instance.GetTextValue(21401, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true, true, true, state => {
                if (state) {
                    GwFileUtil.Instance().DeleteInfoFile();
                    GameSceneManager.Instance.LoadScene("SceneLogin");
                }
            });

            return;
        }

        // Only starts from NotConnected, so repeated calls while a connection is opening or open
        // are ignored.
        if (eGameNetworkState != GameNetworkState.NotConnected)
        {
            return;
        }


        ChangeGameNetworkState( GameNetworkState.ServerConnecting );

        string m_ConnectServerAddress = DataManager.Instance.m_RecvPvpServer.m_Address;
        int m_Port = DataManager.Instance.m_RecvPvpServer.m_Port;

        if (m_TCPModule.ConnectServer(m_ConnectServerAddress, m_Port))
        {
            ChangeGameNetworkState(GameNetworkState.ServerConnected);
            if (callBack != null)
            {
                callBack.Execute();
            }
        }
        else
        {
            ChangeGameNetworkState(GameNetworkState.NotConnected);
            UI.CloseIndicator();
            UI.OpenMessageBox(10000, 20082, true); //"서버에 접속할 수 없습니다.");
        }
    }

    /// <summary>
    /// Redials the stored relay address through DelayConnect, which sends Enter on success; Update
    /// calls this once a second while the socket is down.
    /// </summary>
    public void DoRelayReconnect()
    {
        StartCoroutine(DelayConnect(m_relayAddress, m_relayPort));
    }
    /// <summary>
    /// Reconnect used during play. The socket is closed first so that DelayReConnect's wait ends,
    /// and success restores Game_Playing and sends ReEnter; a failure leaves the state unchanged.
    /// </summary>
    public void DoRelayReconnectPlaying()
    {
        m_TCPModule.DisconnectHandler();
        StartCoroutine(DelayReConnect(m_relayAddress, m_relayPort));
    }

    /// <summary>
    /// Polls every 0.2 seconds until the module reports it is disconnected, then waits another 0.2
    /// seconds before dialing.
    /// </summary>
    IEnumerator DelayReConnect(string adress, int port)
    {
        while (m_TCPModule.IsConnected)
        {
            yield return new WaitForSeconds(0.2f);
        }
        
        yield return new WaitForSeconds(0.2f);
        
        if (m_TCPModule.ConnectServer(adress, port))
        {
            ChangeGameNetworkState(GameNetworkState.Game_Playing);
            SendReEnter();
            
        }
    }

    /// <summary>
    /// Leaves the match server and dials the relay named in the room-complete packet; the address
    /// and port are kept for later reconnects.
    /// </summary>
    public void DoRelayConnent(string domainName, ushort port)
    {
        m_TCPModule.DisconnectHandler();
        m_relayAddress = domainName;
        m_relayPort = port;
        StartCoroutine(DelayConnect(m_relayAddress, m_relayPort));
    }

    public void DoRelayConnent(int relayserverip, ushort port)
    {
        m_TCPModule.DisconnectHandler();

        string relayaddress = string.Format("{0}.{1}.{2}.{3}", (relayserverip & 0xff).ToString(), ((relayserverip >> 8) & 0xff).ToString(), ((relayserverip >> 16) & 0xff).ToString(), ((relayserverip >> 24) & 0xff).ToString());

        m_relayAddress = relayaddress;
        m_relayPort = port;

        StartCoroutine(DelayConnect(m_relayAddress, m_relayPort));
    }

    /// <summary>
    /// Waits for the old socket to drop, polling every 0.2 seconds, then pauses 0.4 seconds before
    /// dialing the relay.
    /// </summary>
    IEnumerator DelayConnect(string adress, int port)
    {
        while (m_TCPModule.IsConnected)
        {
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.4f);

        // Success moves to Room_Wait and sends Enter, and EnterOK later moves the state to
        // Game_Play.
        if (m_TCPModule.ConnectServer(adress, port))
        {
            ChangeGameNetworkState(GameNetworkState.Room_Wait);
            SendEnter();

            // 패킷 보냄..
        }
        else
        {
            // Failure sets Game_Play, which Update treats as a reason to retry the relay every
            // second while outside the gameplay scene.
            ChangeGameNetworkState(GameNetworkState.Game_Play);
        }
    }

    // Packet Function
    public void SendRegister()
    {
        // Register carries the PvP deck ID, the session ID and a hottime flag that is 1 when
        // either the honor or the win-bonus hot time is active; RegisterOK answers it.
        byte[] pvppacket = new byte[1024];

        PacketRegister packing = new PacketRegister();
        packing.deck_id = DataManager.Instance.m_PVP_DeckData.m_nDeckID;
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor() || DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus())
        {
            packing.hottime = 1;
        }
        else
        {
            packing.hottime = 0;
        }

        packing.sessionid = DataManager.Instance.m_RecvLoginData.m_strSessionID;
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }

    public void SendCancel()
    {
        // Asks the match server to leave the queue; CancelOK triggers the disconnect and UI reset.
        byte[] pvppacket = new byte[1024];

        PacketCancel packing = new PacketCancel();
        packing.sessionid = DataManager.Instance.m_RecvLoginData.m_strSessionID;
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }
    
    public void SendEnter()
    {
        // Sent right after a relay connect, with the session ID; EnterOK starts the travel-time
        // pings.
        byte[] pvppacket = new byte[1024];

        PacketEnter packing = new PacketEnter();
        packing.sessionid = DataManager.Instance.m_RecvLoginData.m_strSessionID;
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }

    public void SendReady()
    {
        // GetAverageTravelTime sorts the ping results, so it should run after the travel pings
        // finish. The value sent here is what GameStart later returns as nTravelTime.
        byte[] pvppacket = new byte[1024];

        PacketGameReady packing = new PacketGameReady();
        packing.nTravelTime = GetAverageTravelTime();
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }


    /// <summary>
    /// The win/loss and tower counts come from the caller, while unit kills, deaths, damage dealt
    /// and damage taken are read from GameWorld's PvP result data at send time.
    /// </summary>
    public void SendGameOverPack(int result, int myKillCnt, int nEnemyKillCnt, int myDestroyTowerCnt, int nEnemyDestroyTowerCnt, bool bAIResult = false)
    {
        UnityEngine.Debug.Log(string.Format("GameOverPack  {0} {1} {2} {3}", myKillCnt, nEnemyKillCnt, myDestroyTowerCnt, nEnemyDestroyTowerCnt));

        byte[] pvppacket = new byte[1024];

        PacketGameOver packing = new PacketGameOver();
        packing.result = result;
        packing.myKillCnt = myKillCnt;
        packing.enemyKillCnt = nEnemyKillCnt;

        packing.sessionid = DataManager.Instance.m_RecvLoginData.m_strSessionID;
        packing.myDestroyTowerCnt = myDestroyTowerCnt;
        packing.enemyDestroyTowerCnt = nEnemyDestroyTowerCnt;

        packing.unitKillCnt = GameWorld.Get().m_PVPResultData.GetTotalKilled(true);
        packing.unitDeathCnt = GameWorld.Get().m_PVPResultData.GetTotalKilled(false);
        packing.Damage = GameWorld.Get().m_PVPResultData.GetTotalDmg(true);
        packing.Damaged = GameWorld.Get().m_PVPResultData.GetTotalDmged(true);
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }

    // Recieve Funcion
    public void RecvRoomComplete(Recv_RoomComplete data)
    {
        // dAI is reset first, so only a usertype of 0 marks the match as AI. In that case a fake
        // opponent is built from local tables; otherwise the received opponent data is stored.
        GlobalUserData.Get().dAI = false;

        if (data.usertype == 0)
        {
            GlobalUserData.Get().dAI = true;

            Debug.Log("dAIdAIdAI");
            int myWinpoint = DataManager.Instance.m_RecvUserData.m_nWinPoint;


            Dictionary<long, LanguageString> dicNickData = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.nickInfo);
            int AINickSize = dicNickData.Count; //AI닉네임 데이터 공간(랜덤함수 용)

            // Scales Random.value by the table size and takes the entry at that position in
            // dictionary enumeration order as the AI nickname.
            int targetNick = (int)(AINickSize * Random.value); //플레이어 매칭된 닉네임 디비

            Debug.Log(targetNick);
            int temp = 0;
            string pvpNickname = string.Empty;
            foreach (var key in dicNickData)
            {
                if (temp++ >= targetNick)
                {
                    pvpNickname = key.Value.name;
                    break;
                }
            }
            // Picks the first grade from 1 to 9 whose maxWp is at least our win points. For
            // example, if grades 1 and 2 top out below 35 and grade 3 tops out at 40, a player
            // with 35 points gets grade 3.
            pvpInfo info = null;
            int tempMyGrade = DataManager.Instance.m_RecvUserData.m_nGrade;
            for (int i = 1; i <= 9; ++i)
            {
                TableManager.Get().m_PVPInfoTable.GetData(i, out info);
                if (myWinpoint <= info.maxWp)
                {
                    tempMyGrade = i;
                    break;
                }
                // info is cleared after each miss, so a null after the loop means no grade from 1
                // to 9 matched and grade 10 is used.
                info = null;
            }

            if (info == null)
            {
                TableManager.Get().m_PVPInfoTable.GetData(10, out info);
                tempMyGrade = 10;
            }
            var pvpAIdeckID = info.AIDeck;
            // Jitter of (Random.value-0.5)*10 lies between -5 and 5 and is truncated toward zero,
            // so the AI lands within 5 points of us before being clamped into the grade's minWp to
            // maxWp band.
            int pvpWinpoint = myWinpoint + (int)((Random.value - 0.5) * 10);
            if (pvpWinpoint < info.minWp)
            {
                pvpWinpoint = (int)info.minWp;
            }
            else if (pvpWinpoint > info.maxWp)
            {
                pvpWinpoint = (int)info.maxWp;
            }
            // The clamped value is then adjusted. Below 40 it reverts to our own points, 44 to 49
            // becomes 40, 57 to 59 becomes 50, and 90 to 99 becomes 89. For example, our 47 plus a
            // jitter of 2 gives 49, which becomes 40.
            if (pvpWinpoint / 10 < 4)
                pvpWinpoint = myWinpoint;
            else if (pvpWinpoint > 43 && pvpWinpoint < 50)
                pvpWinpoint = 40;
            else if (pvpWinpoint > 56 && pvpWinpoint < 60)
                pvpWinpoint = 50;
            else if (pvpWinpoint > 89 && pvpWinpoint < 100)
                pvpWinpoint = 89;

            DataManager.Instance.m_PVPEnemyInfo.SetDummyAiData(pvpNickname, pvpWinpoint, tempMyGrade);

            // Picks a random AI deck from the grade's list, and pulls the index back when
            // Random.value returns exactly 1.
            int aiDeckSize = pvpAIdeckID.Count;
            int dtarget = (int)(aiDeckSize * Random.value);
            if (dtarget == aiDeckSize)
            {
                dtarget--;
            }

            GlobalUserData.Get().aiCode = pvpAIdeckID[dtarget];
            // Accumulated wins of 0, 1 or 2 replace the random pick with fixed deck codes; from 3
            // wins onward the random pick stands.
            int winStack = DataManager.Instance.m_RecvPvpInfo.m_nAccrueWin;
            if (winStack == 0)
            {
                GlobalUserData.Get().aiCode = 9990091;
            }
            else if (winStack == 1)
            {
                GlobalUserData.Get().aiCode = 9990092;
            }
            else if (winStack == 2)
            {
                GlobalUserData.Get().aiCode = 9990093;
            }

            aiDeckInfo aiInfo;
            TableManager.Get().m_AiDeckInfoTable.GetData(GlobalUserData.Get().aiCode, out aiInfo);

            DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(aiInfo);
        }
        else
        {
            DataManager.Instance.m_PVPEnemyInfo.SetData(data);
            DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(data);
        }

        // The higher of the two grades picks the background and tower resources. If that grade is
        // missing from the table, the previous codes stay in place.
        int GRADE = DataManager.Instance.m_RecvUserData.m_nGrade > DataManager.Instance.m_PVPEnemyInfo.m_Grade
            ? DataManager.Instance.m_RecvUserData.m_nGrade
            : DataManager.Instance.m_PVPEnemyInfo.m_Grade;
        pvpInfo gradeInfo;

        if (TableManager.Get().m_PVPInfoTable.GetData(GRADE, out gradeInfo))
        {
            // 인게임 배경을 테이블값으로 변경.
            GlobalUserData.Get().PVPMapCode = gradeInfo.background;
            GlobalUserData.Get().PVPTowerBlueCode = gradeInfo.blueTowerRsc;
            GlobalUserData.Get().PVPTowerRedCode = gradeInfo.redTowerRsc;
        }
    }

    /// <summary>
    /// Sends a Command packet when our command manager holds commands for that turn, and a Ready
    /// packet otherwise; either way the receiver marks the turn ready.
    /// </summary>
    public void SendRelay(SSGPlayerType eType, int nLockStepTurn, long value)
    {
        int nCountCommand = GameWorld.Get().GetGameCommandManager().GetCountCommand(eType, nLockStepTurn);
        if (nCountCommand > 0)
        {
            // 보낼 데이터가 있으면...
            SendRelayCommand(eType, nLockStepTurn, value);
        }
        else
        {
            // 보낼 데이터가 없으면...
            SendRelayReady(eType, nLockStepTurn, value);
        }
    }

    /// <summary>
    /// Ready-only packet: the player, turn, value and frame count, with no command stream.
    /// </summary>
    void SendRelayReady(SSGPlayerType eType, int nLockStepTurn, long value)
    {
        byte[] pvppacket = new byte[1024];
        PacketRelayReady packet = new PacketRelayReady();
        packet.relayData.m_relayType = (int)GameRelayPacketType.IMReady;
        packet.relayData.m_playerType = (ushort)eType;
        packet.relayData.m_lockStepTurn = nLockStepTurn;
        packet.relayData.m_value = value;
        packet.relayData.m_frameCnt = GameWorld.Get().GetFrameCnt(nLockStepTurn);
        packet.Serialize(pvppacket);
        SendPacket(pvppacket, packet.packet_size);   
    }

    /// <summary>
    /// Uses a larger 2048-byte buffer because the serialized commands ride along; commandDataLength
    /// is the byte count returned by the command writer.
    /// </summary>
    void SendRelayCommand(SSGPlayerType eType, int nLockStepTurn, long value)
    {
        byte[] pvppacket = new byte[2048];
        PacketRelayCommand packet = new PacketRelayCommand();
        packet.relayData.m_relayType = (int)GameRelayPacketType.Command;
        packet.relayData.m_playerType = (ushort)eType;
        packet.relayData.m_lockStepTurn = nLockStepTurn;
        packet.relayData.m_value = value;
        packet.relayData.m_frameCnt = GameWorld.Get().GetFrameCnt(nLockStepTurn);

        // write command..
        packet.commandStream = new MemoryStream();
        // The writer and stream are filled and closed before Serialize runs, so the packet is
        // built from a finished stream.
        BinaryWriter writer = new BinaryWriter(packet.commandStream);
        packet.commandDataLength = GameWorld.Get().GetGameCommandManager().WriteFileUserCommand(writer, eType, nLockStepTurn);
        writer.Close();
        packet.commandStream.Close();
        packet.Serialize(pvppacket);
        SendPacket(pvppacket, packet.packet_size);
    }

    /// <summary>
    /// Both relay types mark the sender's turn ready with its value and frame count; Command then
    /// reads the attached commands. Any other m_relayType is ignored.
    /// </summary>
    void RecvRelay(RelayBase baseData, MemoryStream commandStream)
    {
        switch ((GameRelayPacketType)baseData.m_relayType)
        {
            case GameRelayPacketType.IMReady:
                {
                    SSGPlayerType ePlayerType = (SSGPlayerType)baseData.m_playerType;
                    int nLockStepTurn = baseData.m_lockStepTurn;
                    long value = baseData.m_value;
                    int nFrameCnt = baseData.m_frameCnt;
                    GameWorld.Get().SetReadyLockStepTurn(ePlayerType, nLockStepTurn, value, nFrameCnt);
                }
                break;
            case GameRelayPacketType.Command:
                {
                    // read command..
                    BinaryReader reader = new BinaryReader(commandStream);

                    SSGPlayerType ePlayerType = (SSGPlayerType)baseData.m_playerType;
                    int nLockStepTurn = baseData.m_lockStepTurn;
                    long value = baseData.m_value;
                    int nFrameCnt = baseData.m_frameCnt;
                    Debug.Log("RecieveData \nm_playerType = " + baseData.m_playerType.ToString() + "\nm_lockStepTurn = " + baseData.m_lockStepTurn.ToString() + "\nm_frameCnt = " + baseData.m_frameCnt.ToString());
                    GameWorld.Get().SetReadyLockStepTurn(ePlayerType, nLockStepTurn, value, nFrameCnt);
                    // Commands are read only when a stream was provided; the reader is closed in
                    // both cases.
                    if (commandStream != null)
                    {
                        GameWorld.Get().GetGameCommandManager().ReadCommand(reader);
                    }
                    reader.Close();
                }
                break;
        }
    }

    /// <summary>
    /// The stopwatch starts just after sending and is stopped by PingRelayOK, which passes the
    /// elapsed time to GameWorld with the echoed index.
    /// </summary>
    public void SendRelayPing(int index)
    {
        byte[] pvppacket = new byte[1024];
        PacketRelayPing packing = new PacketRelayPing();
        packing.m_index = index;
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);

        StartStopWatch();
    }

    /// <summary>
    /// Echoes the given index back to the pinging side.
    /// </summary>
    public void SendRelayPingOK(int index)
    {
        byte[] pvppacket = new byte[1024];
        PacketRelayPingOK packing = new PacketRelayPingOK();
        packing.m_index = index;
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    public void SendReEnter()
    {
        // Sent after an in-game reconnect; the Re_EnterOK reply triggers a request for every turn
        // from the current one.
        byte[] pvppacket = new byte[1024];
        PacketReEnter packing = new PacketReEnter();
        packing.sessionid = DataManager.Instance.m_RecvLoginData.m_strSessionID;
        Debug.Log("SEND : SendReEnter");
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    public void SendRelayPass(PacketRelayPassID ePassID, object param)
    {
        // Only the emoticon field is filled, whatever the pass ID.
        byte[] pvppacket = new byte[1024];
        PacketRelayPass packing = new PacketRelayPass();
        packing.packetRelayPassID = (ushort)ePassID;
        // param must hold a boxed ushort; unboxing any other boxed type with this cast throws
        // InvalidCastException.
        packing.emoticonType = (ushort)param;
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    public void SendRelayDataCheck(string checkData)
    {
        // The string compared against the other side's in the RP_DataCheck handler.
        byte[] pvppacket = new byte[1024];
        PacketRelayDataCheck packing = new PacketRelayDataCheck();
        packing.strDataTime = checkData;
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    // 전체 데이터 요청..
    public void SendRelayRequestRangeCommand( int nStartTurn, int nEndTurn)
    {
        // The end is exclusive, and an end of 0 asks the peer to send up to its own last ready
        // turn plus one. The small 256-byte buffer holds only the two indices and the header.
        byte[] pvppacket = new byte[256];
        PacketRelayRequestTurnRange packing = new PacketRelayRequestTurnRange();
        packing.nStartIndex = nStartTurn;
        packing.nEndIndex = nEndTurn;
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    // 전체 데이터 보냄..
    public void SendRelayResponseRangeCommand( int nStartTurn, int nEndTurn)
    {
        // Answers a range request. The stream holds the frame counts for every turn in the range,
        // followed by our player's commands for those turns, which is the order the
        // RP_ResponseTurnRange handler reads.
        PacketRelayResponseTurnRange packing = new PacketRelayResponseTurnRange();

        packing.commandStream = new MemoryStream();
        packing.nStartIndex = nStartTurn;
        // An end of 0 becomes our last ready turn plus one, the same clamp the range-request
        // handler applies.
        if( nEndTurn == 0)
        {
            packing.nEndIndex = GameWorld.Get().GetLastReadyTurn() + 1;
        }
        else
        {
            packing.nEndIndex = nEndTurn;
        }

        BinaryWriter writer = new BinaryWriter(packing.commandStream);

        // Frame Cnt 전송
        int[] frameCnts = GameWorld.Get().GetFrameCntRange(packing.nStartIndex, packing.nEndIndex);
        for (int i = 0; i < frameCnts.Length; i++)
        {
            writer.Write(frameCnts[i]);
        }
        // The length counts both parts. For [10,85) the frame counts take 75*4 = 300 bytes, and
        // the command bytes returned below are added to that.
        packing.nCommandDataLength = sizeof(int) * frameCnts.Length;

        packing.nCommandDataLength += GameWorld.Get().GetGameCommandManager().WriteFileUserCommandRange(writer, GameWorld.Get().eUserPlayerType, packing.nStartIndex, packing.nEndIndex);
        writer.Close();

        // The buffer is larger than for the other packets because a range packet carries up to 75
        // turns of frame counts and commands.
        byte[] pvppacket = new byte[ 4096];

        packing.commandStream.Close();
        packing.Serialize(pvppacket);
        SendPacket(pvppacket, packing.packet_size);
    }

    // 특정 Command만 요청..
    public void SendRelayRequestCommand(int nRequestTurn)
    {
        // Asks for one turn's commands; the peer answers with RP_ResponseTurn only if it has that
        // turn ready.
        byte[] pvppacket = new byte[1024];
        PacketRelayRequestTurn packing = new PacketRelayRequestTurn();
        packing.nRequestTurn = nRequestTurn;
        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }

    // 특정 Command만 보냄..
    public void SendResponseCommand( int nLockStepTurn)
    {
        // Sends our player's frame count and commands for one turn in answer to RP_RequestTurn.
        byte[] pvppacket = new byte[1024];
        PacketRelayResponseTurn packing = new PacketRelayResponseTurn();
        packing.playerType = (ushort)GameWorld.Get().eUserPlayerType;
        packing.nResponseTurn = nLockStepTurn;
        packing.nFrameCnt = GameWorld.Get().GetFrameCnt(nLockStepTurn);

        // With no commands for the turn the length is 0 and no stream is created; the receiver
        // reads commands only when the length is positive.
        int nCountCommand = GameWorld.Get().GetGameCommandManager().GetCountCommand(GameWorld.Get().eUserPlayerType, nLockStepTurn);
        if (nCountCommand == 0)
            packing.nCommandDataLength = 0;
        else
        {
            packing.commandStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packing.commandStream);
            packing.nCommandDataLength = GameWorld.Get().GetGameCommandManager().WriteFileUserCommand(writer, GameWorld.Get().eUserPlayerType, nLockStepTurn);
            writer.Close();

            packing.commandStream.Close();
        }

        packing.Serialize(pvppacket);

        SendPacket(pvppacket, packing.packet_size);
    }
}
