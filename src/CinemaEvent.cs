using UnityEngine;

/// <summary>
/// Plays a cinema item for its play time (ms) and then calls back with the item's ID.
/// </summary>
public class CinemaEvent : MonoBehaviour
{
    CinemaItem m_cinemaItem;
    CallbackExtend.FinishParam m_finishParam;
    float m_fPlayTime;

    public void SetParam(CinemaItem cinemaItem, CallbackExtend.FinishParam finishParam)
    {
        m_cinemaItem = cinemaItem;
        m_finishParam = finishParam;
        m_fPlayTime = 0f;
    }

    void Update()
    {
        if (m_cinemaItem == null)
            return;

        m_fPlayTime += Time.deltaTime * 1000f;
        if (m_fPlayTime < m_cinemaItem.m_timeCinemaPlay)
            return;

        long lKey = m_cinemaItem.m_ID;
        CallbackExtend.FinishParam finishParam = m_finishParam;
        m_cinemaItem = null;
        m_finishParam = null;
        if (finishParam != null)
            finishParam(lKey);
    }
}
