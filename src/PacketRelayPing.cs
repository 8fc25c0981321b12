/*
 * Defines fixed-layout packet classes, each a PacketHeader subclass whose constructor sets its own
 * packet_id. Every Deserialize reads a 16-bit id at the caller's index, a 16-bit size two bytes
 * later, and any 32-bit int fields from offset 4 onward. The two ping classes also Serialize into
 * the start of a buffer in the same order. BitConverter uses the machine's byte order, so both
 * ends must agree on it.
 */
using System.Runtime.InteropServices;
using System.IO;
using System;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketReEnterOK : PacketHeader
{
    public int myLastRelayTurn;
    public int myLastCommandTurn;
    public int otherLastRelayTurn;
    public int otherLastCommandTurn;

    public PacketReEnterOK()
    {
        packet_id = 119;
    }

    /// <summary>
    /// Reads 20 bytes from index: the header at +0 and +2, then the four turn counters at +4, +8,
    /// +12 and +16; the buffer must hold index+20 bytes or BitConverter throws.
    /// </summary>
    public void Deserialize(byte[] buffer, int index)
    {
        // ToInt16 returns a signed value that the cast reinterprets, so a size of 40000 on the
        // wire reads back as 40000, not a negative number.
        packet_id = (ushort)BitConverter.ToInt16(buffer, index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + index);
        myLastRelayTurn = BitConverter.ToInt32(buffer, 0 + 4 + index);
        myLastCommandTurn = BitConverter.ToInt32(buffer, 0 + 8 + index);
        otherLastRelayTurn = BitConverter.ToInt32(buffer, 0 + 12 + index);
        otherLastCommandTurn = BitConverter.ToInt32(buffer, 0 + 16 + index);
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketOtherConnect : PacketHeader
{
    public PacketOtherConnect()
    {
        packet_id = 120;
    }

    public void Deserialize(byte[] buffer, int index)
    {
        // Only the header is read; this packet has no body.
        packet_id = (ushort)BitConverter.ToInt16(buffer, index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + index);
    }
}
    

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayPing : PacketHeader
{
    public int m_index;

	public PacketRelayPing()
	{
		packet_id = 115;
    }

	public void Serialize(byte[] buffer)
	{
		MemoryStream mem = null;
		// A MemoryStream over the caller's array writes from offset 0 and can't grow, so an array
		// shorter than the packet makes Write throw.
		mem = new MemoryStream(buffer);

		// Zeroed, then summed from the byte length BitConverter gives each field; the packet_size
		// term counts its own width, not its value. With 16-bit header fields, as Deserialize
		// reads them, and a 4-byte int, the total is 8.
		packet_size = 0;
		packet_size += (ushort)BitConverter.GetBytes(packet_id).Length;
		packet_size += (ushort)BitConverter.GetBytes(packet_size).Length;
		packet_size += (ushort)BitConverter.GetBytes(m_index).Length;

		byte[] byteBuffer;

		byteBuffer = BitConverter.GetBytes(packet_id);
		mem.Write(byteBuffer, 0, byteBuffer.Length);
		byteBuffer = BitConverter.GetBytes(packet_size);
		mem.Write(byteBuffer, 0, byteBuffer.Length);
		byteBuffer = BitConverter.GetBytes(m_index);
		mem.Write(byteBuffer, 0, byteBuffer.Length);
    }

	public void Deserialize(byte[] buffer, int index)
	{
        packet_id = (ushort)BitConverter.ToInt16(buffer, index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + index);
		m_index = BitConverter.ToInt32(buffer, 0 + 4 + index);
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayPingOK : PacketHeader
{
    public int m_index;

    public PacketRelayPingOK()
    {
        packet_id = 116;
    }

    /// <summary>
    /// Same layout and size rule as PacketRelayPing.Serialize, under id 116.
    /// </summary>
    public void Serialize(byte[] buffer)
    {
        MemoryStream mem = null;
        mem = new MemoryStream(buffer);

        packet_size = 0;
        packet_size += (ushort)BitConverter.GetBytes(packet_id).Length;
        packet_size += (ushort)BitConverter.GetBytes(packet_size).Length;
        packet_size += (ushort)BitConverter.GetBytes(m_index).Length;

        byte[] byteBuffer;

        byteBuffer = BitConverter.GetBytes(packet_id);
        mem.Write(byteBuffer, 0, byteBuffer.Length);
        byteBuffer = BitConverter.GetBytes(packet_size);
        mem.Write(byteBuffer, 0, byteBuffer.Length);
        byteBuffer = BitConverter.GetBytes(m_index);
        mem.Write(byteBuffer, 0, byteBuffer.Length);
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + index);
        m_index = (ushort)BitConverter.ToInt32(buffer, 0 + 4 + index);
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketError : PacketHeader
{
    public int error_code;

    public PacketError()
    {
        packet_id = 10000;
    }    

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 0 + 2 + index);
        // The body is a single int error code at offset 4.
        error_code = BitConverter.ToInt32(buffer, 0 + 4 + index);
    }
}
