/*
 * Defines the binary messages exchanged with a game server and converts them to and from byte
 * arrays by hand. Each class sets its own packet_id in its constructor and exposes Serialize,
 * Deserialize or both. Serialize first adds up the byte length of every field into packet_size,
 * then writes the id, the size and the fields, in that order, into a caller-supplied buffer.
 * Deserialize reads the same fields at fixed offsets from a start index. The relay messages share
 * a RelayBase block, and several of them append a variable-length command payload or string after
 * a length field.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

/// <summary>
/// Header-only message: the whole packet is the 2-byte id followed by the 2-byte size, 4 bytes in
/// total. Serialize and Deserialize in this file write and read fields one at a time with
/// BitConverter and do not rely on this layout attribute.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketCancelOK : PacketHeader
{
	public PacketCancelOK()
	{
		packet_id = (ushort)PacketDefine.PK_GM_CANCEL_OK_S2C;
	}

	/// <summary>
	/// Reads the id at index and the size at index + 2. Reading as signed Int16 and casting to
	/// ushort keeps the bit pattern, so a size such as 40000 comes back unchanged.
	/// </summary>
	public void Deserialize(byte[] buffer, int index)
	{
		packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
		packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
	}
}

/// <summary>
/// Client-to-server message whose body is the UTF-8 bytes of sessionid with no length prefix. A
/// reader can only recover the session id length as packet_size minus the 4 header bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketEnter : PacketHeader
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
    public string sessionid;

    public PacketEnter()
	{
		packet_id = (ushort)PacketDefine.PK_GM_ENTER_C2S;
	}

	/// <summary>
	/// The size field is written before the body, so every field length is totalled first. For
	/// example, a 10-byte UTF-8 session id gives 2 + 2 + 10 = 14.
	/// </summary>
	public void Serialize(byte[] buffer)
	{
		MemoryStream memoryStream = null;
		// A MemoryStream built over an existing array cannot grow, so the buffer must hold at
		// least packet_size bytes from position 0. Otherwise Write throws NotSupportedException
		// after earlier fields have already been written.
		memoryStream = new MemoryStream(buffer);

		// Resetting to 0 keeps repeated Serialize calls on the same object from adding to the
		// previous total.
		packet_size = 0;

		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
		// GetBytes on a ushort always returns 2 bytes, so this adds 2 whatever the current value
		// is.
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + Encoding.UTF8.GetBytes(sessionid).Length);

        byte[] temp;
		temp = BitConverter.GetBytes(packet_id);
		memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(packet_size);
		memoryStream.Write(temp, 0, temp.Length);
        temp = Encoding.UTF8.GetBytes(sessionid);
        memoryStream.Write(temp, 0, temp.Length);
        // Closing the stream does not clear the written bytes; they stay in the caller's array,
        // which the caller then sends.
        memoryStream.Close();
	}
}

/// <summary>
/// Header-only reply: 4 bytes made of the id and the size, with no body.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketEnterOK : PacketHeader
{
	public PacketEnterOK()
	{
		packet_id = (ushort)PacketDefine.PK_GM_ENTER_OK_S2C;
	}

	public void Deserialize(byte[] buffer, int index)
	{
		packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
		packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
    }
}

/// <summary>
/// Header-only notification: 4 bytes made of the id and the size, with no body.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketOthercancel : PacketHeader
{
    public PacketOthercancel()
    {
        packet_id = (ushort)PacketDefine.PK_GM_OTHER_CANCEL_S2C;
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
    }
}


/// <summary>
/// Fixed 8-byte message: the 4-byte header plus one 4-byte int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketGameReady : PacketHeader
{
	/// <summary>
	/// Written as a 4-byte integer at offset 4, in the byte order of the running platform as
	/// BitConverter produces it.
	/// </summary>
	public int nTravelTime;

	public PacketGameReady()
	{
		packet_id = (ushort)PacketDefine.PK_GM_READY_C2S;
	}

	public void Serialize(byte[] buffer)
	{
		MemoryStream _memoryStream = null;
		_memoryStream = new MemoryStream(buffer);

		packet_size = 0;

		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nTravelTime).Length);

        byte[] temp;
		temp = BitConverter.GetBytes(packet_id);
		_memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(packet_size);
		_memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nTravelTime);
        _memoryStream.Write(temp, 0, temp.Length);
        _memoryStream.Close();
	}
}

/// <summary>
/// Fixed 12-byte message read at offsets 0, 2, 4 and 8 from index. The buffer must hold index + 12
/// bytes, or BitConverter throws.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketGameStart : PacketHeader
{
    public int current_time_tick;
    public int nTravelTime;

    public PacketGameStart()
	{
		packet_id = (ushort)PacketDefine.PK_GM_START_S2C;
	}

	public void Deserialize(byte[] buffer, int index)
	{
		packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
		packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        current_time_tick = (int)BitConverter.ToInt32(buffer, 4 + index);
        nTravelTime = (int)BitConverter.ToInt32(buffer, 8 + index);
    }
}

/// <summary>
/// Fixed 12-byte message: two 4-byte fields follow the header, at offsets 4 and 8 from index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketGameOtherOut : PacketHeader
{
    public int otherLastReadyTurn;                                                  // 상대방 마지막으로 준비 완료한 턴
    public int otherLastCommandTurn;                                                // 상대방 마지막으로 실행한 커멘트 턴

	public PacketGameOtherOut()
	{
		packet_id = (ushort)PacketDefine.PK_GM_GAME_OTHER_OUT_S2C;
	}

	public void Deserialize(byte[] buffer, int index)
	{
		packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
		packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        otherLastReadyTurn = (ushort)BitConverter.ToInt32(buffer, 4 + index);
        otherLastCommandTurn = (ushort)BitConverter.ToInt32(buffer, 8 + index);
    }
}

/// <summary>
/// Wire order differs from declaration order: the id, size, result, myKillCnt and enemyKillCnt come
/// first, then the session id bytes, then the tower, unit and damage counts.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketGameOver : PacketHeader
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
    public string sessionid;
    public int result;
    public int myKillCnt;
    public int enemyKillCnt;
    public int myDestroyTowerCnt;
    public int enemyDestroyTowerCnt;
    public int unitKillCnt;
    public int unitDeathCnt;
    public int Damaged;
    public int Damage;

    public PacketGameOver()
	{
		packet_id = (ushort)PacketDefine.PK_GM_GAME_OVER_C2S;
	}

	/// <summary>
	/// The size is 4 header bytes + 9 ints × 4 bytes + the session id bytes. A 32-byte session id
	/// gives 4 + 36 + 32 = 72.
	/// </summary>
	public void Serialize(byte[] buffer)
	{
		MemoryStream _memoryStream = null;
		_memoryStream = new MemoryStream(buffer);

		packet_size = 0;

		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(result).Length);
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(myKillCnt).Length);
		packet_size = (ushort)(packet_size + BitConverter.GetBytes(enemyKillCnt).Length);
        packet_size = (ushort)(packet_size + Encoding.UTF8.GetBytes(sessionid).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(myDestroyTowerCnt).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(enemyDestroyTowerCnt).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(unitKillCnt).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(unitDeathCnt).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(Damaged).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(Damage).Length);

        byte[] temp;
		temp = BitConverter.GetBytes(packet_id);
		_memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(packet_size);
		_memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(result);
		_memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(myKillCnt);
		_memoryStream.Write(temp, 0, temp.Length);
		temp = BitConverter.GetBytes(enemyKillCnt);
		_memoryStream.Write(temp, 0, temp.Length);
        // The session id sits between enemyKillCnt and myDestroyTowerCnt with no length prefix. A
        // reader must already know its byte length to find the six ints after it.
        temp = Encoding.UTF8.GetBytes(sessionid);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(myDestroyTowerCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(enemyDestroyTowerCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(unitKillCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(unitDeathCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(Damaged);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(Damage);
        _memoryStream.Write(temp, 0, temp.Length);

        _memoryStream.Close();
	}
}

/// <summary>
/// Variable-length reply: after the header comes a 4-byte byte count, then that many bytes of UTF-8
/// JSON.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketGameOverOK : PacketHeader
{
    public int  dataSize;
    public PvpInfo resultInfo = default(PvpInfo);

    public PacketGameOverOK()
	{
		packet_id = (ushort)PacketDefine.PK_GM_GAME_OVER_OK_S2C;
	}

	public void Deserialize(byte[] buffer, int index)
	{
		packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
		packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        dataSize = (int)BitConverter.ToInt32(buffer, 4 + index);
        // Decodes dataSize bytes starting at index + 8. If the buffer is shorter than index + 8 +
        // dataSize, GetString throws ArgumentOutOfRangeException.
        string jsonStr = System.Text.Encoding.UTF8.GetString(buffer, 8 + index, dataSize);
        // The JSON text is handed to JsonHelper.Deserialize, and its result replaces the default
        // resultInfo.
        resultInfo = JsonHelper.Deserialize<PvpInfo>(jsonStr);
    }
}

/// <summary>
/// Shared relay block. On the wire it is always 20 bytes: 2 for m_relayType, 2 for m_playerType, 4
/// for m_lockStepTurn, 8 for m_value and 4 for m_frameCnt. It occupies offsets 4 to 23 after the
/// packet header.
/// </summary>
public class RelayBase
{
    public UInt16 m_relayType;                                              // relay의 type 구분
    public UInt16 m_playerType;
    public int m_lockStepTurn;
    public Int64 m_value;                                                   // 기지모드일때 몬스터 enterTime타입
    public Int32 m_frameCnt;                                                // 몬스터가 skill을 사용했을때 skill Index                                             
}

/// <summary>
/// Fixed 24-byte message: the 4-byte header plus the 20-byte RelayBase block. relayData is created
/// up front, so Deserialize can fill it without a null check.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayReady : PacketHeader
{
    public RelayBase relayData = new RelayBase();
    public PacketRelayReady()
	{
		packet_id = (ushort)PacketDefine.PK_GM_READY_RELAY_COMMAND_C2S;
	}

	/// <summary>
	/// The size always totals 2 + 2 + 2 + 2 + 4 + 8 + 4 = 24. The fields are then written in the
	/// same order that Deserialize reads them.
	/// </summary>
	public void Serialize(byte[] buffer)
	{
		MemoryStream _memoryStream = null;
		_memoryStream = new MemoryStream(buffer);

		packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_relayType).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_playerType).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_lockStepTurn).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_value).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_frameCnt).Length);

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
		_memoryStream.Write(temp, 0, temp.Length);

        temp = BitConverter.GetBytes(relayData.m_relayType);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_playerType);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_lockStepTurn);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_value);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_frameCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        _memoryStream.Close();
	}

    /// <summary>
    /// The offsets 4, 6, 8, 12 and 20 follow from the field widths above. Changing any field type
    /// in Serialize shifts every later offset here.
    /// </summary>
    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        relayData.m_relayType = (ushort)BitConverter.ToInt16(buffer, 4 + index);
        relayData.m_playerType = (ushort)BitConverter.ToInt16(buffer, 6 + index);
        relayData.m_lockStepTurn = (int)BitConverter.ToInt32(buffer, 8 + index);
        relayData.m_value = (Int64)BitConverter.ToInt64(buffer, 12 + index);
        relayData.m_frameCnt = (int)BitConverter.ToInt32(buffer, 20 + index);
    }
}

/// <summary>
/// Relay message with a command payload: the 24-byte relay prefix, a 4-byte length at offset 24,
/// then the payload bytes from offset 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayCommand : PacketHeader
{
    public RelayBase relayData = new RelayBase();
    public int commandDataLength;
    public MemoryStream commandStream;

    public PacketRelayCommand()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_COMMAND_C2S;
    }

    /// <summary>
    /// commandStream must be set before this call. ToArray returns the whole stream content
    /// whatever its current Position.
    /// </summary>
    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_relayType).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_playerType).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_lockStepTurn).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_value).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(relayData.m_frameCnt).Length);
        // The length field written is commandDataLength, but the size counts the bytes actually in
        // commandStream. Callers must keep the two equal, because Deserialize slices the payload
        // by commandDataLength alone.
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(commandDataLength).Length);
        // For a 10-byte payload this gives 24 + 4 + 10 = 38.
        packet_size = (ushort)(packet_size + commandStream.ToArray().Length);

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);

        temp = BitConverter.GetBytes(relayData.m_relayType);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_playerType);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_lockStepTurn);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_value);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(relayData.m_frameCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(commandDataLength);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = commandStream.ToArray();
        _memoryStream.Write(temp, 0, temp.Length);

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        relayData.m_relayType = (ushort)BitConverter.ToInt16(buffer, 4 + index);
        relayData.m_playerType = (ushort)BitConverter.ToInt16(buffer, 6 + index);
        relayData.m_lockStepTurn = (int)BitConverter.ToInt32(buffer, 8 + index);
        relayData.m_value = (Int64)BitConverter.ToInt64(buffer, 12 + index);
        relayData.m_frameCnt = (int)BitConverter.ToInt32(buffer, 20 + index);
        commandDataLength = (int)BitConverter.ToInt32(buffer, 24 + index);
        // This MemoryStream is a view over the received array, not a copy. If the same receive
        // buffer is refilled before the command is consumed, the command bytes change with it.
        commandStream = new MemoryStream(buffer, 28 + index, commandDataLength);
    }
}

// 계산을 위한 데이터 수집
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayDataCheck : PacketHeader
{
    /// <summary>
    /// Sent as a 2-byte UTF-8 byte count followed by the UTF-8 bytes.
    /// </summary>
    public string strDataTime;

    public PacketRelayDataCheck()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_DATA_CHECK;
    }

    /// <summary>
    /// For a string that encodes to 19 UTF-8 bytes, the size is 2 + 2 + 2 + 19 = 25.
    /// </summary>
    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        // These 2 bytes are for the ushort length prefix written after the header.
        packet_size = (ushort)(packet_size + 2);
        packet_size = (ushort)(packet_size + Encoding.UTF8.GetBytes(strDataTime).Length);

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        // The prefix counts UTF-8 bytes, not characters, so multi-byte text still decodes to the
        // right span.
        temp = BitConverter.GetBytes((ushort)(Encoding.UTF8.GetBytes(strDataTime).Length));
        _memoryStream.Write(temp, 0, temp.Length);
        temp = Encoding.UTF8.GetBytes(strDataTime);
        _memoryStream.Write(temp, 0, temp.Length);

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        // Reads the byte count at index + 4 and decodes that many bytes from index + 6. A count of
        // 0 yields an empty string.
        ushort wLength = (ushort)BitConverter.ToInt16(buffer, 4 + index);
        strDataTime = System.Text.Encoding.UTF8.GetString(buffer, 6 + index, wLength);
    }
}


/// <summary>
/// Header-only acknowledgement: 4 bytes with no body.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayDataCheckOK : PacketHeader
{
    public PacketRelayDataCheckOK()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_DATA_CHECK_OK;
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
    }
}

/// <summary>
/// Receive-only notice: a 4-byte byte count at offset 4, then that many bytes of UTF-8 JSON text
/// from offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayAlertNotice : PacketHeader
{
    public int nLength;
    public string jsonData;

    public PacketRelayAlertNotice()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_ALERT_NOTICE;
    }
    
    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        nLength = (int)BitConverter.ToInt32(buffer, 4 + index);
        // The text is kept as a raw string in jsonData; nothing here parses it. An nLength of 0
        // gives an empty string.
        jsonData = System.Text.Encoding.UTF8.GetString(buffer, 8 + index, nLength);
    }
}

/// <summary>
/// Fixed 8-byte message: the header plus one 4-byte turn number at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayRequestTurn : PacketHeader
{
    public int nRequestTurn;

    public PacketRelayRequestTurn()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_TURN_REQ;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nRequestTurn).Length);

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nRequestTurn);
        _memoryStream.Write(temp, 0, temp.Length);

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        nRequestTurn = (int)BitConverter.ToInt32(buffer, 4 + index);
    }
}

/// <summary>
/// Layout: a 4-byte turn at offset 4, a 2-byte playerType at 8, a 4-byte frame count at 10, a
/// 4-byte payload length at 14 and the payload from 18. The base size without payload is 18 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayResponseTurn : PacketHeader
{
    public int nResponseTurn;
    public UInt16 playerType;                                       // monster ID
    public Int32 nFrameCnt;
    public int nCommandDataLength;
    public MemoryStream commandStream;

    public PacketRelayResponseTurn()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_TURN_RES;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nResponseTurn).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(playerType).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nFrameCnt).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nCommandDataLength).Length);

        // The payload is counted and written only when nCommandDataLength is positive. With 0,
        // commandStream may be null and is never touched.
        if (nCommandDataLength > 0)
        {
            packet_size = (ushort)(packet_size + commandStream.ToArray().Length);
        }

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nResponseTurn);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(playerType);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nFrameCnt);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nCommandDataLength);
        _memoryStream.Write(temp, 0, temp.Length);

        if (nCommandDataLength > 0)
        {
            temp = commandStream.ToArray();
            _memoryStream.Write(temp, 0, temp.Length);
        }

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        nResponseTurn = (int)BitConverter.ToInt32(buffer, 4 + index);
        // playerType takes only 2 bytes, so the later fields sit at the unaligned offsets 10 and
        // 14.
        playerType = (ushort)BitConverter.ToInt16(buffer, 8 + index);
        nFrameCnt = (ushort)BitConverter.ToInt32(buffer, 10 + index);
        nCommandDataLength = (int)BitConverter.ToInt32(buffer, 14 + index);

        // With a length of 0, commandStream is not assigned and keeps its earlier value, which is
        // null on a fresh instance. Consumers should check the length before reading the stream.
        if (nCommandDataLength > 0)
        {
            // This wraps the received array without copying, so the payload stays tied to that
            // buffer's contents.
            commandStream = new MemoryStream(buffer, 18 + index, nCommandDataLength);
        }
    }
}

/// <summary>
/// Fixed 12-byte message: the header plus a start turn at offset 4 and an end turn at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayRequestTurnRange : PacketHeader
{
    public int nStartIndex;
    public int nEndIndex;

    public PacketRelayRequestTurnRange()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_TURN_RANGE_REQ;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nStartIndex).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nEndIndex).Length);

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nStartIndex);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nEndIndex);
        _memoryStream.Write(temp, 0, temp.Length);

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        nStartIndex = (int)BitConverter.ToInt32(buffer, 4 + index);
        nEndIndex = (int)BitConverter.ToInt32(buffer, 8 + index);
    }
}

/// <summary>
/// Layout: start at offset 4, end at 8, payload length at 12, payload from 16. The base size is 16,
/// and a 30-byte payload makes it 46.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayResponseTurnRange : PacketHeader
{
    public int nStartIndex;
    public int nEndIndex;
    public int nCommandDataLength;
    public MemoryStream commandStream;

    public PacketRelayResponseTurnRange()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_TURN_RANGE_RES;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nStartIndex).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nEndIndex).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(nCommandDataLength).Length);

        // As in the single-turn response, an empty range sends only the 16-byte base, and
        // commandStream is not read.
        if (nCommandDataLength > 0)
        {
            packet_size = (ushort)(packet_size + commandStream.ToArray().Length);
        }
        
        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nStartIndex);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nEndIndex);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(nCommandDataLength);
        _memoryStream.Write(temp, 0, temp.Length);
        if (nCommandDataLength > 0)
        {
            temp = commandStream.ToArray();
            _memoryStream.Write(temp, 0, temp.Length);
        }

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        nStartIndex = (int)BitConverter.ToInt32(buffer, 4 + index);
        nEndIndex = (int)BitConverter.ToInt32(buffer, 8 + index);
        nCommandDataLength = (int)BitConverter.ToInt32(buffer, 12 + index);

        if (nCommandDataLength > 0)
        {
            // The payload stream is a view over the receive buffer, so it must be consumed before
            // that buffer is reused.
            commandStream = new MemoryStream(buffer, 16 + index, nCommandDataLength);
        }
    }
}

/// <summary>
/// Pass-through message whose body depends on a sub id: 6 bytes when it carries only the sub id, 8
/// bytes for the emoticon case.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRelayPass : PacketHeader
{
    public UInt16 packetRelayPassID;
    public UInt16 emoticonType;

    public PacketRelayPass()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RELAY_PASS;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packetRelayPassID).Length);
        // This switch and the one in the write step below must list the same cases. Otherwise the
        // size field disagrees with the bytes written.
        switch ((PacketRelayPassID)packetRelayPassID)
        {
            case PacketRelayPassID.PK_RP_EMOTICON:
                // For an emoticon pass, the size becomes 2 + 2 + 2 + 2 = 8.
                packet_size = (ushort)(packet_size + BitConverter.GetBytes(emoticonType).Length);
                break;

            default:
                break;
        }

        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packetRelayPassID);
        _memoryStream.Write(temp, 0, temp.Length);
        switch ((PacketRelayPassID)packetRelayPassID)
        {
            case PacketRelayPassID.PK_RP_EMOTICON:
                temp = BitConverter.GetBytes(emoticonType);
                _memoryStream.Write(temp, 0, temp.Length);
                break;

            default:
                break;
        }

        _memoryStream.Close();
    }

    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
        packetRelayPassID = (ushort)BitConverter.ToInt16(buffer, 4 + index);
        // For sub ids other than the emoticon, no further bytes are read and emoticonType keeps
        // its previous value.
        switch ((PacketRelayPassID)packetRelayPassID)
        {
            case PacketRelayPassID.PK_RP_EMOTICON:
                emoticonType = (UInt16)BitConverter.ToInt16(buffer, 6 + index);
                break;

            default:
                break;
        }
    }
}

/// <summary>
/// Reconnect request with the same layout as PacketEnter: the header followed by the raw UTF-8
/// session id, with no length prefix.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketReEnter : PacketHeader
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
    public string sessionid;

    public PacketReEnter()
    {
        packet_id = (ushort)PacketDefine.PK_GM_RE_ENTER_C2S;
    }

    public void Serialize(byte[] buffer)
    {
        MemoryStream _memoryStream = null;
        _memoryStream = new MemoryStream(buffer);

        packet_size = 0;

        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_id).Length);
        packet_size = (ushort)(packet_size + BitConverter.GetBytes(packet_size).Length);
        packet_size = (ushort)(packet_size + Encoding.UTF8.GetBytes(sessionid).Length);


        byte[] temp;
        temp = BitConverter.GetBytes(packet_id);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = BitConverter.GetBytes(packet_size);
        _memoryStream.Write(temp, 0, temp.Length);
        temp = Encoding.UTF8.GetBytes(sessionid);
        _memoryStream.Write(temp, 0, temp.Length);
        _memoryStream.Close();
    }
    /// <summary>
    /// Reads only the 4-byte header; sessionid is not filled from the buffer.
    /// </summary>
    public void Deserialize(byte[] buffer, int index)
    {
        packet_id = (ushort)BitConverter.ToInt16(buffer, 0 + index);
        packet_size = (ushort)BitConverter.ToInt16(buffer, 2 + index);
    }
}
