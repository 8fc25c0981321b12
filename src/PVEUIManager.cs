/*
 * Drives the PVE in-game UI: it finds its child panels, listens for world events, attaches HP bars
 * to newly created units, heroes and map objects, and spawns floating damage and heal numbers.
 * Awake picks up the panels and registers the listeners. Start builds the resource factory that
 * every HP bar and damage text is created from, registering each PREFABS entry under its ordinal.
 * Hits and heals on the same object within one frame are staggered: m_listDamageOccure records
 * each target ID, and each repeat adds 0.1 s of delay. Update clears that list every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVEUIManager : MonoBehaviour {

    private static PVEUIManager m_Instance;

    private enum PREFABS
    {
        UI_InGame_HpBar,
        UI_InGame_DamageText,
        UI_InGame_CriticalDamageText,
        UI_InGame_SkillDamageText,
        UI_InGame_HealText,

        /// <summary>
        /// Max must stay last because Start loops up to it. Any entry placed before it is
        /// registered automatically under its ordinal, loaded from "UI/" plus its name.
        /// </summary>
        Max,
    }
    private FadeIn _fadeIn;
    private PVEInGameUI _pve_InGameUI;
    private PVEPause _pvePauseUI;
    private PveTextBox _pveTextBox;
    public UIInGameMessage _pveMessage;
    private Toast _toast;
    private PVELoading _loadingObject;

    //UI Prefeb 로딩
    private InGameResourceFactory m_UIResourceFactory = null;

    //unit index - hp bar
    private Dictionary<long, GameObject> m_hpBarUnit;
    /// <summary>
    /// Holds one entry per damage or heal event for each target since the last Update, with
    /// duplicates kept on purpose. GetDamageOccureCount counts them to choose the display delay.
    /// </summary>
    private List<int> m_listDamageOccure = new List<int>();

    public static PVEUIManager Get()
    {
        return m_Instance;
    }

    public InGameResourceFactory UIResourceManager { get { return m_UIResourceFactory; } }

    // Use this for initialization
    void Awake () {
        // Only the first instance becomes the one Get returns. A later instance still finds its
        // panels and registers its own listeners.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        InitializeElement();

        AddEventListener();

        m_hpBarUnit = new Dictionary<long, GameObject>();
        m_hpBarUnit.Clear();
    }

    void Start ()
    {
        m_UIResourceFactory = new InGameResourceFactory();

        // Enum.GetNames returns names in ascending value order, so prefabNames[i] matches ordinal
        // i. For example, index 2 is registered as "UI/UI_InGame_CriticalDamageText" and later
        // created with (int)PREFABS.UI_InGame_CriticalDamageText.
        string[] prefabNames = PVEUIManager.PREFABS.GetNames(typeof(PVEUIManager.PREFABS));
        for (int iIndexPrefabs = 0; iIndexPrefabs < (int)PREFABS.Max; ++iIndexPrefabs)
        {
            m_UIResourceFactory.AddResourcePrefab(iIndexPrefabs, "UI/" + prefabNames[iIndexPrefabs]);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        // Clearing once per frame limits staggering to events that arrive between two runs of this
        // Update. A hit in the next frame starts again with no delay.
        m_listDamageOccure.Clear();
    }

    public void InitializeElement()
    {
        // Each child is looked up by its exact name under this transform, so renaming a child in
        // the hierarchy breaks this lookup. Fade and in-game panels start shown; pause, dialog and
        // message start hidden.
        _fadeIn = transform.Find("FadeIn").GetComponent<FadeIn>();
        _fadeIn.gameObject.SetActive(true);
        _toast = transform.Find("Toast").GetComponent<Toast>();
        _pve_InGameUI = transform.Find("PVEGameUI").GetComponent<PVEInGameUI>();
        _pve_InGameUI.gameObject.SetActive(true);
        _pvePauseUI = transform.Find("PVEPause").GetComponent<PVEPause>();
        _pvePauseUI.gameObject.SetActive(false);
        _pveTextBox = transform.Find("CommunityTextBox").GetComponent<PveTextBox>();
        _pveTextBox.gameObject.SetActive(false);
        _pveMessage = transform.Find("UI_InGame_Message").GetComponent<UIInGameMessage>();
        _pveMessage.gameObject.SetActive(false);
        _loadingObject = transform.Find("SceneLoadingUI").GetComponent<PVELoading>();
    }

    void OnDestroy()
    {
        // Unregisters the same five event types that AddEventListener registered.
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_CREATE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_CREATE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.MAP_OBJECT_CREATE);

        m_hpBarUnit.Clear();
        m_hpBarUnit = null;
    }

    public FadeIn GetFadeIn()
    {
        return _fadeIn;
    }

    public PVEInGameUI GetInGameUI()
    {
        return _pve_InGameUI;
    }

    public void ViewPause(bool view)
    {
        _pvePauseUI.gameObject.SetActive(view);
    }

    public bool IsPauseActive()
    {
        return _pvePauseUI.gameObject.activeSelf;
    }

    public PveTextBox GetDialog()
    {
        return _pveTextBox;
    }

    public Toast GetToast()
    {
        return _toast;
    }

    public PVELoading GetLoading()
    {
        return _loadingObject;
    }

    
    /// <summary>
    /// The title is resolved from title_key in the Common localization table, while message is
    /// shown as given. When _pveMessage is null nothing opens and callback is never invoked.
    /// </summary>
    public void OpenMessageBox(int title_key, string message, bool singleButton = true, bool listClear = false, UnityEngine.Events.UnityAction<bool> callback = null)
    {
        string title = LocalizationManager.Instance.GetTextValue(title_key,LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        if(_pveMessage != null)
        {
            _pveMessage.OpenMessage(title, message, singleButton, callback);
        }
    }

    /// <summary>
    /// IDs without a stored bar, such as map objects, are ignored silently.
    /// </summary>
    public void SetVisibleHpBar(long id, bool view)
    {
        if (m_hpBarUnit.ContainsKey(id))
        {
            m_hpBarUnit[id].SetActive(view);
        }
    }

    /// <summary>
    /// Only forgets the id-to-bar mapping. The bar objects are not destroyed here, and afterwards
    /// SetVisibleHpBar can no longer reach them.
    /// </summary>
    public void ReStartSetting()
    {
        if (m_hpBarUnit.Count > 0)
        {
            m_hpBarUnit.Clear();
        }
    }

    public void AddEventListener()
    {
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, PVE_WorldEvent);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, PVE_WorldEvent);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE, PVE_WorldEvent);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE, PVE_WorldEvent);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.MAP_OBJECT_CREATE, PVE_WorldEvent);
    }

    /// <summary>
    /// Counts by linear scan. For example, with the list [5, 7, 5], ID 5 gives 2 and ID 9 gives 0.
    /// </summary>
    private int GetDamageOccureCount(int nObjID)
    {
        int nCount = 0;
        for (int i = 0; i < m_listDamageOccure.Count; ++i)
        {
            if (m_listDamageOccure[i] == nObjID)
            {
                ++nCount;
            }
        }

        return nCount;
    }

    private System.Collections.IEnumerator DisplayDamage(int nDelayCount, bool bHeal, GameHealDamageManager.GameHealDamageData dataDamage, int nAmount,Vector3 pos)
    {
        // The delay is the count times 0.1 s. A target's first event in a frame shows at once, and
        // its third shows after 0.2 s.
        yield return new WaitForSeconds(nDelayCount * 0.1f);

        GameObject objDamageText = null;
        int nDepth = 0;
        bool bAddtional = false;
        bool bHero = false;

        // The lookup uses m_nTargetID, so bHero is true when the entity that received the damage
        // or heal is a hero.
        Entity ettAttacker = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;

        if (ettAttacker != null && ettAttacker.eEntityType == ENTITY_TYPE.HERO)
        {
            bHero = true;
        }

        // Heals use the same prefab and depth 41 whether critical or not.
        if (bHeal)
        {
            if (dataDamage.m_bCriticalDamage)
            {
                objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HealText);
                nDepth = 41;
            }
            else
            {
                objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HealText);
                nDepth = 41;
            }
        }
        else
        {
            // Depth values by case: additional 38 or 39 (critical), normal 40, heal 41,
            // normal-attack critical 42, skill 43. Font type none chooses by normal-attack and
            // critical flags; a non-normal attack uses skill text.
            switch (dataDamage.m_AttackSkillInfo.m_eFontType)
            {
                case SkillActive.FontType.none:
                    if (dataDamage.m_bNormalAttack)
                    {
                        if (dataDamage.m_bCriticalDamage)
                        {
                            objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_CriticalDamageText);
                            nDepth = 42;
                        }
                        else
                        {
                            objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                            nDepth = 40;
                        }
                    }
                    else
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_SkillDamageText);
                        nDepth = 43;
                    }
                    break;

                case SkillActive.FontType.skill:
                    objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_SkillDamageText);
                    nDepth = 43;
                    break;

                case SkillActive.FontType.additional:
                    bAddtional = true;
                    if (dataDamage.m_bCriticalDamage)
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_CriticalDamageText);
                        nDepth = 39;
                    }
                    else
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                        nDepth = 38;
                    }
                    break;

                case SkillActive.FontType.normal:
                    objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                    nDepth = 40;
                    break;
            }
        }

        // Only an object without a parent is placed under this manager; one that already has a
        // parent keeps it.
        if (objDamageText.transform.parent == null)
        {
            objDamageText.transform.SetParent(transform);
        }

        // Position, amount, depth and the heal, additional and hero flags are all handed to
        // UIDamageText, which does the actual display.
        UIDamageText DamageText = objDamageText.GetComponent(typeof(UIDamageText)) as UIDamageText;
        DamageText.SetData(pos,nAmount,nDepth,bHeal,bAddtional,bHero);
    }

    public void PVE_WorldEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch(eEventType)
        {
            case WORLD_EVENT_TYPE.UNIT_CREATE:
                {
                    Entity entity = (Entity)param1;

                    GameObject goHpBar = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HpBar);
                    // SetParent keeps world scale by default, so local scale is reset to one
                    // afterwards. This keeps the bar at its prefab size under the UI root.
                    goHpBar.transform.SetParent(this.transform);
                    goHpBar.transform.localScale = Vector3.one;

                    UIHpBarControl hpControl = goHpBar.GetComponent(typeof(UIHpBarControl)) as UIHpBarControl;
                    hpControl.SetEntity(entity);

                    // Dictionary.Add throws if the same nObjID is created twice without
                    // ReStartSetting clearing the map first.
                    m_hpBarUnit.Add(entity.nObjID, goHpBar);
                }
                break;

            case WORLD_EVENT_TYPE.HERO_CREATE:
                {
                    Entity entity = (Entity)param1;

                    GameObject goHpBar = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HpBar);
                    goHpBar.transform.SetParent(this.transform);
                    goHpBar.transform.localScale = Vector3.one;

                    UIHpBarControl hpControl = goHpBar.GetComponent(typeof(UIHpBarControl)) as UIHpBarControl;
                    hpControl.SetEntity(entity);

                    m_hpBarUnit.Add(entity.nObjID, goHpBar);
                }
                break;

            // Map objects get a bar but are not stored in m_hpBarUnit, so SetVisibleHpBar cannot
            // toggle them.
            case WORLD_EVENT_TYPE.MAP_OBJECT_CREATE:
                {
                    print("map structure create !! ui  ");
                    Entity entity = (Entity)param1;

                    GameObject goHpBar = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HpBar);
                    goHpBar.transform.SetParent(this.transform);
                    goHpBar.transform.localScale = Vector3.one;

                    UIHpBarControl hpControl = goHpBar.GetComponent(typeof(UIHpBarControl)) as UIHpBarControl;
                    hpControl.SetEntity(entity);
                }
                break;

            case WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE:
                {
                    GameHealDamageManager.GameHealDamageData dataDamage = ( GameHealDamageManager.GameHealDamageData)param1;

                    Entity ettDamageTarget = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;

                    if (ettDamageTarget != null)
                    {
                        // The count is read before the ID is added, so the first event gets delay
                        // 0. The position is the target's first base effect position at event
                        // time, not when the text appears. param2 carries the amount.
                        StartCoroutine(DisplayDamage(GetDamageOccureCount(ettDamageTarget.nObjID), true, dataDamage, (int)param2, ettDamageTarget.objEntityController.m_listBaseEffectPosition[0].position));
                        m_listDamageOccure.Add(ettDamageTarget.nObjID);
                        
                    }
                }
                break;

            case WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE:
                {
                    GameHealDamageManager.GameHealDamageData dataDamage = (GameHealDamageManager.GameHealDamageData)param1;

                    Entity ettDamageTarget = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;

                    if (ettDamageTarget != null)
                    {
                        // Same as the heal case but with bHeal false, so the font type and
                        // critical flags choose the prefab.
                        StartCoroutine(DisplayDamage(GetDamageOccureCount(ettDamageTarget.nObjID),false, dataDamage, (int)param2, ettDamageTarget.objEntityController.m_listBaseEffectPosition[0].position));
                        m_listDamageOccure.Add(ettDamageTarget.nObjID);
                    }    
                }
                break;
        }
    }
}
