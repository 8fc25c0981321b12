/*
 * Fills a row of up to three hero icon frames when the world announces that a hero system has been
 * set up. Awake finds the frames by child name and subscribes one handler to several world events.
 * The handler uses bLeftSide to decide whether the announced system belongs in this row: the local
 * user's heroes go on the left and any other player's go on the right. Only the hero-system event
 * changes the frames. The other subscribed events fall through without any effect.
 */
using UnityEngine;

public class UIHeroIconSummaryManager : MonoBehaviour
{
    // 영웅 3명 최대치!
    static int m_nHeroMaxNum = 3;

    public UIHeroIconSummary[] m_objChild;
    /// <summary>
    /// True for the row that shows the local user's heroes, false for the opponent's row.
    /// </summary>
    public bool bLeftSide;

    // Use this for initialization
    void Awake()
    {
        // This replaces any array assigned in the Inspector. Slot i binds to the child named
        // Group_Frame_(i+1), so slot 0 is Group_Frame_1.
        m_objChild = new UIHeroIconSummary[m_nHeroMaxNum];
        for (int i = 0; i < m_nHeroMaxNum; i++)
        {
            m_objChild[i] = UnityUtil.FindChildComponent<UIHeroIconSummary>(gameObject, "Group_Frame_" + (i + 1));
        }

        // HeroManageSystem 이 초기화 되면 메시지 받는다.
        AddEventListeners();
    }

    void Start() { }
    // Update is called once per frame
    void Update() { }


    ///////////////////////////// 이벤트 처리 /////////////////////////////

    /// Summary :  이벤틀 addListener 한다
    public void AddEventListeners()
    {
        // GameWorld
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));

        // CreateHero
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));

    }

    /// Summary : 월드에서 보낸 이벤트 메시지
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT:
                HeroManageSystem system = (HeroManageSystem)param1;

                // 자신이 유저이면 왼쪽 아이콘 핸들러에!
                if (system.ePlayerType == GameWorld.Get().eUserPlayerType && bLeftSide)
                {
                    for (int i = 0; i < m_nHeroMaxNum; i++)
                    {
                        // With two heroes in the list, slots 0 and 1 get data and slot 2 is
                        // hidden. Heroes past the third are never shown.
                        if (i < system.listPlayerHeroInfo.Count)
                        {
                            m_objChild[i].SetData(system.listPlayerHeroInfo[i]);
                        }
                        else
                        {
                            m_objChild[i].gameObject.SetActive(false);
                        }
                    }
                }
                else if (system.ePlayerType != GameWorld.Get().eUserPlayerType && !bLeftSide)
                {
                    for (int i = 0; i < m_nHeroMaxNum; i++)
                    {
                        if ( i < system.listPlayerHeroInfo.Count)
                        {
                            m_objChild[i].SetData(system.listPlayerHeroInfo[i]);
                        }
                        else
                        {
                            m_objChild[i].gameObject.SetActive(false);
                        }
                    }
                }
                break;

            // Game-state and hero-creation events are received here but change nothing in this
            // row.
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                GameManager.GameState eGameState = (GameManager.GameState)param1;
                switch (eGameState)
                {
                    case GameManager.GameState.PREPARE:
                        {

                        }
                        break;
                    case GameManager.GameState.UNIT_INIT_DEPLOY:
                        {

                        }
                        break;
                    case GameManager.GameState.PLAY:
                        {

                        }
                        break;
                    case GameManager.GameState.GAMEOVER:
                        {

                        }
                        break;
                }
                break;
            case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
                {

                }
                break;
            case WORLD_EVENT_TYPE.HERO_CREATE:
                {

                }
                break;

            default:
                break;
        }
    }
}
