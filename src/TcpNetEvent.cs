/*
 * Defines a record for network event results and the binary matchmaking packets, each starting
 * with a four-byte header of packet id and total size. Outgoing packets first sum their field byte
 * lengths into packet_size, then write the same fields in the same order into the caller's buffer
 * through a MemoryStream. Incoming packets read fields at fixed or length-prefixed offsets from a
 * given index. BitConverter uses the host byte order for every number.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Holds an event type together with its result.
/// </summary>
public class NetEventState {
    public NetEventType type;
    public NetEventResult result;
}
//패킷 헤더
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketHeader {
    public UInt16 packet_id;//2바이트
    public UInt16 packet_size;
    /// <summary>
    /// Reads the id and size from the four bytes at index. The signed read cast to UInt16 keeps the
    /// bit pattern, so a size of 40000 is read as -25536 and restored to 40000 by the cast.
    /// </summary>
    public void Deserialize(byte[] buffer, int index) {
        this.packet_id = (UInt16)(BitConverter.ToInt16(buffer, 0 + index));
        this.packet_size = (UInt16)(BitConverter.ToInt16(buffer, 2 + index));
    }
}
//핑 ==========================================
//핑 패킷.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketPing : PacketHeader {
    public UInt16 nType;
    public Int16 sParam1;
    public int nParam1;
    public PacketPing() {
        packet_id = 1;
    }
    /// <summary>
    /// nType picks the payload: 1 adds the four-byte nParam1 for a packet_size of 10, 2 adds the
    /// two-byte sParam1 for 8, and any other type sends only the six header and type bytes. The
    /// buffer must hold at least packet_size bytes, because a MemoryStream over an array cannot
    /// grow and throws when a write passes its end.
    /// </summary>
    public void Serialize(byte[] buffer) {
        System.IO.MemoryStream ms = null;
        ms = new System.IO.MemoryStream(buffer);
        this.packet_size = 0;
        // GetBytes of a UInt16 is always two bytes, so the size field counts itself as 2 whatever
        // value it holds at this point.
        packet_size += (UInt16)(BitConverter.GetBytes(packet_id)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(packet_size)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(nType)).Length;
        if (nType == 1) {
            packet_size += (UInt16)(BitConverter.GetBytes(nParam1)).Length;
        } else if (nType == 2) {
            packet_size += (UInt16)(BitConverter.GetBytes(sParam1)).Length;
        }
        byte[] Data;
        Data = BitConverter.GetBytes(packet_id);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(packet_size);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(nType);
        ms.Write(Data, 0, Data.Length);
        if (nType == 1) {
            Data = BitConverter.GetBytes(nParam1);
            ms.Write(Data, 0, Data.Length);
        } else if (nType == 2) {
            Data = BitConverter.GetBytes(sParam1);
            ms.Write(Data, 0, Data.Length);
        }
    }
    /// <summary>
    /// Mirrors Serialize: the payload at offset 6 is read as an int or a short only for types 1 and
    /// 2.
    /// </summary>
    public void Deserialize(byte[] buffer, int index) {
        this.packet_id = (UInt16)(BitConverter.ToInt16(buffer, 0 + index));
        this.packet_size = (UInt16)(BitConverter.ToInt16(buffer, 2 + index));
        this.nType = (UInt16)(BitConverter.ToInt16(buffer, 4 + index));
        if (nType == 1) {
            nParam1 = (BitConverter.ToInt32(buffer, 6 + index));
        } else if (nType == 2) {
            sParam1 = (BitConverter.ToInt16(buffer, 6 + index));
        }
    }
}
//매치메이킹 ==========================================
//회원가입 패킷.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketRegister : PacketHeader {
    public int deck_id;
    public int hottime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
    public string sessionid;
    public PacketRegister() {
        packet_id = 100;
        packet_size = 0;
    }
    /// <summary>
    /// Writes the id, size, deck_id, the session id as raw UTF8 bytes with no length prefix, then
    /// hottime; the MarshalAs size does not apply to this manual encoding. A 32-character ASCII
    /// session id gives 2+2+4+32+4 = 44 bytes. A null sessionid makes the encoder throw before
    /// anything is written.
    /// </summary>
    public void Serialize(byte[] buffer) {
        System.IO.MemoryStream ms = null;
        ms = new System.IO.MemoryStream(buffer);
        this.packet_size = 0;
        packet_size += (UInt16)(BitConverter.GetBytes(packet_id)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(packet_size)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(deck_id)).Length;
        packet_size += (UInt16)(System.Text.Encoding.UTF8.GetBytes(sessionid)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(hottime)).Length;
        byte[] Data;
        Data = BitConverter.GetBytes(packet_id);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(packet_size);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(deck_id);
        ms.Write(Data, 0, Data.Length);
        Data = System.Text.Encoding.UTF8.GetBytes(sessionid);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(hottime);
        ms.Write(Data, 0, Data.Length);
        ms.Close();
    }
}
/// <summary>
/// Reply that carries only the header, with id 101.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
//등록완료
public class PacketRegisterOK : PacketHeader {
    public PacketRegisterOK() {
        packet_id = 101;
    }
    public void Deserialize(byte[] buffer, int index) {
        this.packet_id = (UInt16)(BitConverter.ToInt16(buffer, 0 + index));
        this.packet_size = (UInt16)(BitConverter.ToInt16(buffer, 2 + index));
    }
}
//배틀 시작을 알리는 패킷..
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketComplete : PacketHeader {
    public int relayserverip;
    public UInt16 serverport;
    public string domainName;
    public int dataSize;
    public Recv_RoomComplete recvComplete;
    public PacketComplete() {
        this.packet_id = 102;
    }
    /// <summary>
    /// Reads from index: the header, a four-byte name length and that many UTF8 bytes, a two-byte
    /// port, a four-byte JSON length, then the JSON text, which JsonHelper turns into recvComplete.
    /// With a nine-byte name, the port sits at index+17, the JSON length at index+19 and the JSON
    /// at index+23.
    /// </summary>
    public void Deserialize(byte[] buffer, int index) {
        int Total_Index = 0;
        this.packet_id = (UInt16)(BitConverter.ToInt16(buffer, Total_Index + index));
        this.packet_size = (UInt16)(BitConverter.ToInt16(buffer, 2 + index));
        Total_Index = 4 + index;
        int size = BitConverter.ToInt32(buffer, Total_Index);
        Total_Index += 4;
        this.domainName = System.Text.Encoding.UTF8.GetString(buffer, Total_Index, size);
        Total_Index += size;
        this.serverport = (UInt16)(BitConverter.ToInt16(buffer, Total_Index));
        Total_Index += 2;
        dataSize = BitConverter.ToInt32(buffer, Total_Index);
        Total_Index += 4;
        string jdata = System.Text.Encoding.UTF8.GetString(buffer, Total_Index, dataSize);
        recvComplete = JsonHelper.Deserialize<Recv_RoomComplete>(jdata);
    }
}
//배틀 요청 취소 패킷...
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PacketCancel : PacketHeader {
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
    public string sessionid;
    public PacketCancel() {
        packet_id = 103;
    }
    /// <summary>
    /// Same layout as the register packet without the integers: the header, then the session id
    /// bytes, so a 32-byte id gives a packet_size of 36.
    /// </summary>
    public void Serialize(byte[] buffer) {
        System.IO.MemoryStream ms = null;
        ms = new System.IO.MemoryStream(buffer);
        this.packet_size = 0;
        packet_size += (UInt16)(BitConverter.GetBytes(packet_id)).Length;
        packet_size += (UInt16)(BitConverter.GetBytes(packet_size)).Length;
        packet_size += (UInt16)(System.Text.Encoding.UTF8.GetBytes(sessionid)).Length;
        byte[] Data;
        Data = BitConverter.GetBytes(packet_id);
        ms.Write(Data, 0, Data.Length);
        Data = BitConverter.GetBytes(packet_size);
        ms.Write(Data, 0, Data.Length);
        Data = System.Text.Encoding.UTF8.GetBytes(sessionid);
        ms.Write(Data, 0, Data.Length);
        ms.Close();
    }
}
