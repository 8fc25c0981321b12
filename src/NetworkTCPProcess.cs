/*
 * Wraps a TransportTCP component in a singleton that persists across scene loads and that callers
 * use to connect, send and receive. Start attaches the transport to the same GameObject and
 * subscribes to its events, so ConnectServer and Send throw if called before Start has run. While
 * connected, each Update pulls at most one packet from the transport's receive queue into a shared
 * buffer and hands that buffer to every registered callback. Lines passed to DebugNetwork are
 * drawn on screen by OnGUI when NetworkDebugLog is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkTCPProcess : MonoBehaviour
{
    public GameObject m_networkTcpPrefab = null;
    TransportTCP m_transport = null;

    string m_stringAddress = "192.168.0.222";
    /// <summary>
    /// Sigle Instance
    /// </summary>
    private static NetworkTCPProcess m_instace = null;

    const int m_port = 8002;
    const int m_mtu = 8192;

    public float m_pingTerm = 5.0f;
    float _lastSendTime = 0.0f;

    /// <summary>
    /// Shared receive buffer reused every frame by Update, sized by m_mtu (8192), which is larger
    /// than the transport's 4096-byte read buffer.
    /// </summary>
    private byte[] m_buffer = new byte[m_mtu];

    public delegate void RecieveMessageCallback(byte[] recvbuffer);
    /// <summary>
    /// Multicast delegate: every registered callback gets the same buffer instance, so one that
    /// keeps a reference sees it cleared and overwritten on a later frame.
    /// </summary>
    private RecieveMessageCallback m_CallbackFuc;

    public bool IsServerSide = false;
    public bool NetworkDebugLog = false;

    /// <summary>
    /// Sigle Instance
    /// </summary>
    /// <returns></returns>
    public static NetworkTCPProcess Get()
    {
        // Null until this component's Awake has run; a later Awake on another instance replaces
        // it.
        return m_instace;
    }

    public bool IsConnected
    {
        get
        {
            // Unity's object truth test, false both for null and for a destroyed transport
            // component.
            if(m_transport)
                return m_transport.IsConnected();

            return false;
        }
    }

    /// <summary>
    /// functions
    /// </summary>

    void Awake()
    {
        m_instace = this;
    }
    // Use this for initialization
    void Start()
    {
        m_transport = gameObject.AddComponent(typeof(TransportTCP)) as TransportTCP;
        m_transport.RegisterEventHandler(NetworkEventHandler);
        // The transport lives on this GameObject, so this call keeps it alive together with this
        // component.
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    public void Update()
    {
        if (m_transport != null && m_transport.IsConnected())
        {
            // Clearing first means bytes past the end of a short packet are zeros, not leftovers
            // from an earlier, longer one, since callbacks get the whole buffer and not the
            // received length.
            Array.Clear(m_buffer, 0, m_buffer.Length);

            // One Dequeue per frame: if the dispatch thread queued several packets, the rest wait
            // for later frames.
            int recieveLen = m_transport.Receive(ref m_buffer, m_buffer.Length);
            if (recieveLen > 0)
            {
                RecievePacket(m_buffer);
            }
        }
    }

    public void PauseUpdate()
    {
        if (m_transport != null && m_transport.IsConnected())
        {
            Array.Clear(m_buffer, 0, m_buffer.Length);

            int recieveLen = m_transport.Receive(ref m_buffer, m_buffer.Length);
            if (recieveLen > 0)
            {
                string message = System.Text.Encoding.UTF8.GetString(m_buffer);
                RecievePacket(message);
            }
        }
    }

    public void RegisterRecieveCallBack(RecieveMessageCallback Callback)
    {
        // Adding the same callback twice makes it run twice per packet; -= removes one occurrence.
        m_CallbackFuc += Callback;
    }
    public void UnRegisterRecieveCallBack(RecieveMessageCallback Callback)
    {
        m_CallbackFuc -= Callback;
    }

    public bool ConnectServer()
    {
        // The transport's Socket.Connect blocks, so this stalls the frame until the connection
        // succeeds or fails.
        bool result = m_transport.Connect(m_stringAddress, m_port);

        if (result)
        {
            DebugNetwork("Connect Success");
            _lastSendTime = Time.time;
        }
        return result;
    }

    public bool ConnectServer(string address, int port)
    {
        bool result = m_transport.Connect(address, port);
        if (result)
        {
            DebugNetwork("Connect Success");
            _lastSendTime = Time.time;
        }
        return result;
    }

    public void DisconnectHandler()
    {
        // Transport Disconnect raises a Disconnect event, so NetworkEventHandler runs inside this
        // call.
        m_transport.Disconnect();
        DebugNetwork("Disconnect Done");
        Debug.Log("Disconnect Done.");
    }

    void OnApplicationQuit()
    {
        if (m_transport.IsConnected())
        {
            // Disconnect also clears the transport's loop flag, letting the dispatch thread leave
            // its loop.
            m_transport.Disconnect();
        }
    }

    public void SendPing()
    {
        byte[] sendbuffer = new byte[1024];
        PacketPing packet = new PacketPing();
        packet.nType = 0;
        packet.Serialize(sendbuffer);
        // The length comes from packet.packet_size as it stands after Serialize, not from the
        // 1024-byte buffer.
        Send(sendbuffer, packet.packet_size);

        Debug.Log("Send Ping.");
    }

    void SendPingPacket()
    {
    }

    /// <summary>
    /// Send
    /// </summary>
    /// <returns></returns>
    public int Send(string message)
    {
        // -1 means not connected, distinct from the 0 the transport returns when its send queue
        // doesn't exist.
        if (!m_transport.IsConnected())
            return -1;

        return m_transport.Send(message);
    }

    public int Send(byte[] packet, int packetsize)
    {
        if (!m_transport.IsConnected())
            return -1;

        return m_transport.Send(packet, packetsize);
    }

    /// <summary>
    /// recieve
    /// </summary>
    /// <returns></returns>
    void RecievePacket(string packetMessage)
    {
    }

    public void RecievePacket(byte[] buffer)
    {
        if (m_CallbackFuc != null)
        {
            m_CallbackFuc(buffer);
        }
    }

    Vector2 scrollViewVector = Vector2.zero;
    List<string> DebugText = new List<string>();
    void OnGUI()
    {
        if (!NetworkDebugLog)
            return;

        scrollViewVector = GUI.BeginScrollView(new Rect(25, 25, 1200, 400), scrollViewVector, new Rect(0, 0, 1200, 2000));
        GUIStyle style = new GUIStyle();

        style.fontSize = 24;
        style.wordWrap = true;

        Rect rectText = new Rect(5, 5, 1000, 22);
        for (int i = 0, size = DebugText.Count; i < size; ++i)
        {
            // Each line is drawn black, then white one pixel up and left, giving a drop shadow;
            // rows are 22 pixels apart.
            GUI.color = Color.black;
            GUI.Label(rectText, DebugText[i], style);
            rectText.y -= 1;
            rectText.x -= 1;

            GUI.color = Color.white;
            GUI.Label(rectText, DebugText[i], style);
            rectText.y += 22;
            rectText.x += 1;
        }

        GUI.EndScrollView();
    }

    public void DebugNetwork(string log)
    {
        // Keeps at most 96 lines: at 96 the oldest is dropped before the new one goes in.
        if (DebugText.Count > 95)
            DebugText.RemoveAt(0);
        DebugText.Add(log);
    }

    void NetworkEventHandler(NetEventState state)
    {
        switch (state.type)
        {
            case NetEventType.Disconnect:
                // When the transport disconnects from its dispatch thread, this runs on that
                // thread rather than Unity's main thread. Only a Disconnect while the state is
                // Login_Done is acted on; Connect events are ignored.
                if (GameNetworkManager.Get().eGameNetworkState == GameNetworkManager.GameNetworkState.Login_Done)
                    GameNetworkManager.Get().DisconnetRoomWait();

                break;
        }
    }
}
