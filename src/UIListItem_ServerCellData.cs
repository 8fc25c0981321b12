/*
 * Cell data for the server list: pairs a Server_Info with its row index, which UIListItem_Server
 * stores as the selected server when tapped.
 */
using System;
using UnityEngine;

public class UIListItem_ServerCellData : IReuseCellData
{
    public int      m_Index;
    public Server_Info m_ServerInfo;

    public UIListItem_ServerCellData(int index, Server_Info data)
    {
        m_Index = index;
        m_ServerInfo = data;
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}
