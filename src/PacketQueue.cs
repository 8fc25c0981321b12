using System.Collections.Generic;

/// <summary>
/// Queue of whole packets shared by the socket thread and the main thread.
/// </summary>
public class PacketQueue
{
    Queue<byte[]> m_queue = new Queue<byte[]>();
    object m_lock = new object();

    public int Enqueue(byte[] data, int size)
    {
        byte[] packet = new byte[size];
        System.Buffer.BlockCopy(data, 0, packet, 0, size);
        lock (m_lock)
        {
            m_queue.Enqueue(packet);
        }
        return size;
    }

    /// <summary>
    /// Copies the oldest packet into buffer, at most size bytes, and returns the bytes copied; 0
    /// when the queue is empty.
    /// </summary>
    public int Dequeue(ref byte[] buffer, int size)
    {
        byte[] packet;
        lock (m_lock)
        {
            if (m_queue.Count == 0)
                return 0;
            packet = m_queue.Dequeue();
        }
        int nCopy = packet.Length < size ? packet.Length : size;
        System.Buffer.BlockCopy(packet, 0, buffer, 0, nCopy);
        return nCopy;
    }
}
