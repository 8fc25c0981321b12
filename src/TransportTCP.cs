/*
 * Runs a TCP client socket with a background thread that moves data between the socket and two
 * packet queues. Send only enqueues and Receive only dequeues, so callers never touch the socket.
 * The thread started by Connect polls every 5 ms, drains the send queue into the socket, and
 * splits received bytes into packets by their header size field before queuing them. Connect
 * raises a Connect event with its result, and Disconnect, callable from either thread, raises a
 * Disconnect event. Start measures the header size that receive parsing relies on.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Net.Sockets;

public class TransportTCP : MonoBehaviour
{
    Socket m_listener;
    Socket m_socket;

    PacketQueue m_sendQueue;
    PacketQueue m_recvQueue;
    /// <summary>
    /// Buffer size for each socket read and each send-queue dequeue.
    /// </summary>
    static int s_mtu = 4096;

    bool m_isServer;
    /// <summary>
    /// Set by Connect and cleared by Disconnect; the dispatch loop checks this flag, while
    /// IsConnected() checks the socket instead.
    /// </summary>
    bool m_isConnected;

    public delegate void EventHandler(NetEventState state);
    EventHandler m_handler;	// event handler

    protected bool m_threadLoop;
    protected Thread m_thread;

    int m_packet_header_size;

    /// <summary>
    /// functions
    /// </summary>

    // Use this for initialization
    void Start()
    {
        m_sendQueue = new PacketQueue();
        m_recvQueue = new PacketQueue();

        PacketHeader header = new PacketHeader();
        // Marshal.SizeOf on the sequential layout gives the header's byte size, the minimum length
        // DispatchReceive needs before it reads a packet's id and size.
        m_packet_header_size = Marshal.SizeOf(header);
        header = null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool Connect(string address, int port)
    {
        Debug.Log("TransportTCP connect called.");
        if(m_listener != null)
        {
            return false;
        }

        bool isSuccess = false;        
        try
        {
            // Fresh queues on each attempt drop anything left from an earlier connection.
            m_sendQueue = new PacketQueue();
            m_recvQueue = new PacketQueue();

            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_socket.NoDelay = true;
            // Blocks the calling thread; on failure it throws, the catch nulls the socket, and the
            // IPv6 attempt below runs.
            m_socket.Connect(address, port);

            isSuccess = LaunchThread();
        }
        catch (Exception)
        {
            m_socket = null;
        }

        if (isSuccess)
        {
            m_isConnected = true;
            Debug.Log("Connection success.");
        }
        else
        {
            m_isConnected = false;
            Debug.Log("Connect fail");

            // Only a thrown connect leaves the socket null; if the IPv4 connect worked but
            // LaunchThread returned false, the socket stays set and no IPv6 retry happens.
            if (m_socket == null)
            {
                try
                {
                    m_socket = null;
                    m_socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                    m_socket.NoDelay = true;
                    m_socket.Connect(address, port);

                    isSuccess = LaunchThread();
                }
                catch (Exception)
                {
                    m_socket = null;
                }

                if (isSuccess)
                {
                    m_isConnected = true;
                    Debug.Log("Connection success.");
                }
                else
                {
                    m_isConnected = false;
                    Debug.Log("Connect fail");
                }
            }
        }

        // Handlers hear the final outcome once, after both attempts.
        if(m_handler != null)
        {
            NetEventState state = new NetEventState();
            state.type = NetEventType.Connect;
            state.result = (m_isConnected)?NetEventResult.Success:NetEventResult.Failure;
            m_handler(state);
        }

        return m_isConnected;
    }

    public void Disconnect()
    {
        // Clearing the flags first lets the dispatch thread stop using the socket and leave its
        // loop at its next check.
        m_isConnected = false;
        m_threadLoop = false;
        
        if (m_socket != null)
        {
            // Shutdown and Close run only while the socket reports connected; the reference is
            // nulled either way.
            if (m_socket.Connected)
            {
                m_socket.Shutdown(SocketShutdown.Both);
                m_socket.Close();
            }
            
            m_socket = null;
        }

        // Raised on every call, even when already disconnected, so handlers may see repeated
        // Disconnect events.
        if (m_handler != null)
        {
            NetEventState state = new NetEventState();
            state.type = NetEventType.Disconnect;
            state.result = NetEventResult.Success;
            m_handler(state);
        }
    }

    public int Send(string message)
    {
        byte[] messageBuffer = System.Text.Encoding.UTF8.GetBytes(message);
		int messageSize = messageBuffer.Length;
		// The frame is a 4-byte length in machine byte order followed by the UTF-8 bytes: "hi"
		// becomes 6 bytes, the count 2 and then the two characters.
		byte[] sizeBuffer = BitConverter.GetBytes(messageSize);
		byte[] packetBuffer = new byte[messageBuffer.Length + sizeBuffer.Length];

        System.Buffer.BlockCopy(sizeBuffer, 0, packetBuffer, 0, 4);
        System.Buffer.BlockCopy(messageBuffer, 0, packetBuffer, 4, messageBuffer.Length);
			
        return Send(packetBuffer, packetBuffer.Length);
    }

    public int Send(byte[] data, int size)
    {
        // Null only before Start or Connect has created the queue; 0 then means nothing was
        // queued.
        if (m_sendQueue == null)
            return 0;

        return m_sendQueue.Enqueue(data, size);
    }

    /// <summary>
    /// Receive
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public int Receive(ref byte[] buffer, int size)
    {
        if (m_recvQueue == null)
            return 0;

        // Returns the dequeued length, or 0 if the queue doesn't exist yet.
        return m_recvQueue.Dequeue(ref buffer, size);
    }

    public void RegisterEventHandler(EventHandler handler)
    {
        m_handler += handler;
    }

    public void UnregisterEventHandler(EventHandler handler)
    {
        m_handler -= handler;
    }

    /// <summary>
    /// 스레드
    /// </summary>
    /// <returns></returns>
    private bool LaunchThread()
    {
        try
        {
            // Set before the thread starts so Dispatch doesn't see a false flag and exit at once.
            m_threadLoop = true;
            m_thread = new System.Threading.Thread(new System.Threading.ThreadStart(Dispatch));
            m_thread.Start();
        }
        catch
        {
            Debug.Log("Cannot launch thread.");
            return false;
        }

        return true;
    }

    public void Dispatch()
    {
        Debug.Log("Dispatch thread started.");
        
        while(m_threadLoop)
        {
            if (m_socket != null && m_isConnected)
            {
                if (m_socket.Connected)
                {
                    DispatchSend();
                }

                // Checked again because DispatchSend may have called Disconnect, which nulls
                // m_socket.
                if (m_socket != null && m_socket.Connected)
                {
                    DispatchReceive();
                }
            }

            // The 5 ms sleep sets how often the queues and socket are polled.
            Thread.Sleep(5);
        }

        Debug.Log("Dispatch thread ended.");
    }

    void DispatchSend()
    {
        try
        {
            // A zero timeout makes Poll a non-blocking check, so an unwritable socket skips this
            // pass and the queue waits for the next one.
            if (m_socket.Poll(0, SelectMode.SelectWrite))
            {
                byte[] buffer = new byte[s_mtu];
                int qSize = m_sendQueue.Dequeue(ref buffer, buffer.Length);
                // Drains the whole queue in one pass, one dequeued packet per Send call.
                while (qSize > 0)
                {
                    int sendLen = 0;
                    try
                    {
                        sendLen = m_socket.Send(buffer, qSize, SocketFlags.None);
                    }
                    catch (SocketException exception)
                    {
                        Debug.Log(exception.Message + " Error code: " + exception.ErrorCode + "Socket Send Size = " + sendLen);
                        Disconnect();
                    }

                    // After Disconnect nulls m_socket, the next Send call throws a
                    // NullReferenceException that the empty outer catch absorbs, ending the drain.
                    qSize = m_sendQueue.Dequeue(ref buffer, buffer.Length);
                }
            }
            
        }
        catch
        {
        }
    }

    void DispatchReceive()
    {
        try
        {
            // Loops while data or a close is pending; a zero timeout never blocks.
            while (m_socket.Poll(0, SelectMode.SelectRead))
            {
                byte[] buffer = new byte[s_mtu];
                int recvLen = 0;
                try
                {
                    // One read takes at most s_mtu bytes, so several small packets, or the first
                    // part of a larger one, may arrive together.
                    recvLen = m_socket.Receive(buffer);
                }
                catch (SocketException exception)
                {
                    Debug.Log(exception.Message + " Error code: " + exception.ErrorCode);
                    Disconnect();
                }
                catch (ArgumentNullException exception)
                {
                    Debug.Log(exception.Message);
                    Disconnect();
                }
                catch (ArgumentOutOfRangeException exception)
                {
                    Debug.Log(exception.Message);
                    Disconnect();
                }
                catch (ObjectDisposedException exception)
                {
                    Debug.Log(exception.Message);
                    Disconnect();
                }
                catch (Exception exception)
                {
                    Debug.Log(exception.Message);
                    Disconnect();
                }

                // Zero after a readable poll means the peer closed; it also stays zero after a
                // caught exception above, so Disconnect runs again.
                if (recvLen == 0)
                {
                    Debug.Log("Disconnect recv from client.");
                    Disconnect();
                }
                else if(recvLen > 0)
                {
                    int readSize = 0;
                    int packetCnt = 0;

                    while (readSize < recvLen)
                    {
                        // readSize marks where the next packet starts within this read.
                        if (recvLen >= m_packet_header_size + readSize)
                        {
                            //헤더 파싱
                            ushort packetID = (ushort)BitConverter.ToInt16(buffer, 0 + readSize);
                            ushort packetSize = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + readSize);

                            // A size below the header or past the end of the bytes received in
                            // this read drops the rest of this read.
                            if (packetSize < m_packet_header_size || packetSize > recvLen - readSize)
                            {
                                GameNetworkDebug sizeDebug = GameNetworkDebug.Get();
                                if (sizeDebug)
                                    sizeDebug.LogRecieve("PacketSizeError!! packetSize = " + packetSize + " recvSize = " + recvLen);
                                break;
                            }

                            // Each packet is copied into its own s_mtu-sized array; only
                            // packetSize bytes are passed to Enqueue.
                            byte[] tempRecievePacket = new byte[s_mtu];
                            System.Buffer.BlockCopy(buffer, 0 + readSize, tempRecievePacket, 0, packetSize);
                            // Example: a 20-byte read holding a 12-byte and an 8-byte packet
                            // copies bytes 0 to 11 and moves readSize to 12, then, since 8 fits in
                            // the 20 minus 12 bytes left, copies bytes 12 to 19 and stops at 20.
                            readSize += packetSize;
                            m_recvQueue.Enqueue(tempRecievePacket, packetSize);

                            packetCnt++;
                        }
                        else
                        {
                            // A header split across two reads ends parsing; its bytes and the rest
                            // of this read are dropped.
                            GameNetworkDebug netDebug = GameNetworkDebug.Get();
                            if (netDebug)
                                netDebug.LogRecieve("PacketHeaderSizeError!! recvSize = " + recvLen);
                            break;
                        }

                        // Logs once for each packet after the first in the same read.
                        if(packetCnt > 1)
                        {
                            Debug.Log("2Packet at time");
                        }
                    }
                }
            }
            
        }
        catch (Exception e)
        {
            // Errors outside the inner handlers, including Poll on a socket that Disconnect has
            // nulled, land here and disconnect again.
            Debug.Log("Socket Listen Error!!!" + e);
            Disconnect();
        }
    }

    public bool IsServer()
    {
        return m_isServer;
    }

    public bool IsConnected()
    {
        if (m_socket == null)
        {
            return false;
        }

        // Socket.Connected reflects the last completed operation, so a silently dropped link can
        // still read as connected until a send or receive fails.
        return m_socket.Connected;
    }
}
