/*
 * Holds the opponent's heroes, units and crest for a PVP match that is still waiting to start. The
 * constructor begins with two empty lists and no crest.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 대기중 상대 덱 정보를 미리 받아서 저장해야 되기 때문에 여기에 담아둠...
/// </summary>
public class PVPEnemyDeckData
{
    public List<RecvHeroInfo> m_List_Heroes { get; private set; }
    public List<RecvUnitInfo> m_List_Units { get; private set; }
    public RecvCrestInfo m_Crest;

    public PVPEnemyDeckData()
    {
        if (m_List_Heroes == null)
        {
            m_List_Heroes = new List<RecvHeroInfo>();
        }
        if (m_List_Units == null)
        {
            m_List_Units = new List<RecvUnitInfo>();
        }

        m_Crest = null;
    }

    /// <summary>
    /// Makes sure both lists exist and then empties them; nothing from info is copied here, and
    /// m_Crest keeps its value.
    /// </summary>
    public void SetData(Recv_PVP_EnemyDeckInfo info)
    {
        if (m_List_Heroes == null)
        {
            m_List_Heroes = new List<RecvHeroInfo>();
        }
        if (m_List_Units == null)
        {
            m_List_Units = new List<RecvUnitInfo>();
        }

        m_List_Heroes.Clear();
        m_List_Units.Clear();
    }
}
