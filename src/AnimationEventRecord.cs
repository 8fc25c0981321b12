/*
 * Holds sequence data as serializable records: CinemaItem describes one sequence by id, name, map,
 * total play time and a list of event times. It keys its CinemaElement and CinemaAction entries by
 * long ids. [System.Serializable] on each class lets BinaryFormatter write and read the whole
 * object graph, including the nested dictionaries and lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine.Events;

[System.Serializable]
public class CinemaElement
{
    public long m_key;
    public CINE_ELEMENT_TYPE m_elementType;

    public long m_elemCode;
    public string m_elemName;

    public CinemaElement()
    {
        m_key = 0;
        m_elemCode = 0;
        m_elementType = CINE_ELEMENT_TYPE.Unit;
    }
}

[System.Serializable]
public class CinemaAction
{
    public long m_key;
    public long m_targetElem;
    public int m_actTime;
    public CINE_ACTION_TYPE m_actionType;

    /// <summary>
    /// Positions and rotations are stored as SerializableVector3; the constructor converts them
    /// from Vector3 by cast.
    /// </summary>
    public SerializableVector3 m_posVec;
    public SerializableVector3 m_rotVec;

    public int m_moveTime;
    public string m_aniName;

    public string m_actionDesc;
    public string m_targetDesc;

    /// <summary>
    /// m_moveTime, m_actionDesc and m_targetDesc keep their defaults, 0 and null, because this
    /// constructor does not set them.
    /// </summary>
    public CinemaAction()
    {
        m_key = 0;
        m_targetElem = 0;
        m_actTime = 0;
        m_actionType = CINE_ACTION_TYPE.Create;

        m_posVec = (SerializableVector3)Vector3.zero;
        m_rotVec = (SerializableVector3)Vector3.zero;

        m_aniName = string.Empty;
    }
}

[System.Serializable]
public class CinemaItem
{
    public int m_ID = 0;
    public string m_strCinemaName = string.Empty;
    public int m_timeCinemaPlay = 0;
    public long m_mapCode = 0;

    /// <summary>
    /// Both maps use long ids as keys. Neither constructor fills them from anything but another
    /// CinemaItem, so callers add the entries.
    /// </summary>
    public Dictionary<long, CinemaElement> m_elementList;
    public Dictionary<long, CinemaAction> m_actionList;

    public List<int> m_eventTimeList;

    public CinemaItem()
    {
        m_ID = 0;
        m_strCinemaName = string.Empty;
        m_timeCinemaPlay = 0;
        m_mapCode = 0;

        m_elementList = new Dictionary<long, CinemaElement>();
        m_actionList = new Dictionary<long, CinemaAction>();

        m_elementList.Clear();
        m_actionList.Clear();

        m_eventTimeList = new List<int>();
        m_eventTimeList.Clear();
    }

    /// <summary>
    /// Copies the scalar fields and the event time values and builds new dictionaries. Those
    /// dictionaries still hold the same CinemaElement and CinemaAction objects as newItem, so
    /// editing an element through the copy also changes the source. newItem and its three
    /// collections must be non-null.
    /// </summary>
    public CinemaItem(CinemaItem newItem)
    {
        m_ID = newItem.m_ID;
        m_strCinemaName = newItem.m_strCinemaName;
        m_timeCinemaPlay = newItem.m_timeCinemaPlay;
        m_mapCode = newItem.m_mapCode;

        m_elementList = new Dictionary<long, CinemaElement>();
        m_actionList = new Dictionary<long, CinemaAction>();
        m_elementList.Clear();
        m_actionList.Clear();

        foreach (KeyValuePair<long, CinemaElement> eachData in newItem.m_elementList)
        {
            m_elementList.Add(eachData.Key, eachData.Value);
        }

        foreach (KeyValuePair<long, CinemaAction> eachData in newItem.m_actionList)
        {
            m_actionList.Add(eachData.Key, eachData.Value);
        }

        m_eventTimeList = new List<int>();
        m_eventTimeList.Clear();
        for (int i = 0; i < newItem.m_eventTimeList.Count; i++)
        {
            m_eventTimeList.Add(newItem.m_eventTimeList[i]);
        }
    }

    public override string ToString()
    {
        return "ID : " + m_ID + "   Name : " + m_strCinemaName + "   All Play Time :  " + m_timeCinemaPlay + "    Map Code : " + m_mapCode;
    }
}
