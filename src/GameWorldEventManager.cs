/*
 * A process-wide registry that maps world event types to listener lists; PostNotification calls
 * the listeners of one type in the order they were added.
 */
using System.Collections.Generic;

public class GameWorldEventManager
{
    public delegate void GameWorldOnEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2);

    private static GameWorldEventManager m_Instance = null;

    private Dictionary<WORLD_EVENT_TYPE, List<GameWorldOnEvent>> m_dicListener = new Dictionary<WORLD_EVENT_TYPE, List<GameWorldOnEvent>>();

    /// <summary>
    /// The instance is created on the first call and then reused; Destory empties it but keeps the
    /// same instance.
    /// </summary>
    public static GameWorldEventManager Get()
    {
        if (m_Instance == null)
            m_Instance = new GameWorldEventManager();
        return m_Instance;
    }

    public void AddListener(WORLD_EVENT_TYPE eEventType, GameWorldOnEvent listener)
    {
        List<GameWorldOnEvent> listListener;
        if (!m_dicListener.TryGetValue(eEventType, out listListener))
        {
            listListener = new List<GameWorldOnEvent>();
            m_dicListener.Add(eEventType, listListener);
        }
        // A delegate equal to one already listed, with the same method and target, is not added
        // twice.
        if (!listListener.Contains(listener))
            listListener.Add(listener);
    }

    public void RemoveListener(WORLD_EVENT_TYPE eEventType, GameWorldOnEvent listener)
    {
        List<GameWorldOnEvent> listListener;
        // An emptied list stays in the dictionary; only RemoveEvent drops the key.
        if (m_dicListener.TryGetValue(eEventType, out listListener))
            listListener.Remove(listener);
    }

    public void RemoveEvent(WORLD_EVENT_TYPE eEventType)
    {
        List<GameWorldOnEvent> listListener;
        if (m_dicListener.TryGetValue(eEventType, out listListener))
        {
            listListener.Clear();
            m_dicListener.Remove(eEventType);
        }
    }

    public void PostNotification(WORLD_EVENT_TYPE eEventType, object param1 = null, object param2 = null)
    {
        List<GameWorldOnEvent> listListener;
        if (!m_dicListener.TryGetValue(eEventType, out listListener))
            return;

        // Posting works on a snapshot, so listeners may add or remove listeners during the call; a
        // listener added now is first called on the next post.
        GameWorldOnEvent[] arrListener = listListener.ToArray();
        for (int i = 0; i < arrListener.Length; i++)
        {
            // A listener removed by an earlier one during this post is not called.
            if (arrListener[i] != null && listListener.Contains(arrListener[i]))
                arrListener[i](eEventType, param1, param2);
        }
    }

    public void Destory()
    {
        foreach (List<GameWorldOnEvent> listListener in m_dicListener.Values)
            listListener.Clear();
        m_dicListener.Clear();
    }
}
