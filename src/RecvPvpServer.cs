/*
 * Splits the server's address text at ':' into a host and a numeric port, and keeps the
 * accompanying key.
 */
using System;

public class RecvPvpServer
{
    public RecvPvpServer() {}

    public string m_Address { get; private set; }
    public int m_Port { get; private set; }
    public string m_Key { get; private set; }

    public void SetData(PvpSever info)
    {
        string[] addr = info.addr.Split(':');

        if(addr.Length > 0)
        {
            m_Address = addr[0];
            m_Port = Convert.ToInt32(addr[1]);
        }

        m_Key = info.key;
    }
}
