/*
 * A hero slot button in the PVE in-game UI. Awake looks up its child widgets by path, sets their
 * defaults and binds OnClickHero to the button. SetData attaches a HeroManageSystem.HeroInfo and a
 * slot index, fills the portrait and type sprites from table lookups, and resets the button to the
 * able state. Each frame Update drains the portrait fill while the hero cools down. A click on a
 * bound, living, idle hero marks the slot selected and posts a hero-create notification, with the
 * position chosen by game mode.
 */
using UnityEngine;

public class PVEButtonHeroItem : MonoBehaviour
{
    public GameObject _heroCostObject;
    public UILabel _heroCostLabel;
    public GameObject _heroTypeObject;
    public UISprite _heroTypeSprite;
    public GameObject _heroDeath;
    public UISprite _heroPortraitSprite;
    public UISprite _heroPortraitSpriteUnable;
    public Color _enableColor;
    public Color _unableColor;

    /// <summary>
    /// Null until SetData runs. Update and OnClickHero check for null, but GetHeroState and
    /// AutoCall read it directly, so SetData must come first.
    /// </summary>
    HeroManageSystem.HeroInfo m_heroManageInfo;
    int _heroSlotIndex;
    bool _selectHeroSlot;

    void Awake()
    {
        // These run after serialization, so they replace any colors set in the inspector. 106/255
        // is about 0.42, a mid grey.
        _enableColor = new Color(1, 1, 1);
        _unableColor = new Color(106f / 255f, 106f / 255f, 106f / 255f);
        // InitializeElement applies _enableColor to the portrait, so both colors must be set
        // before this call.
        InitializeElement();
        _heroSlotIndex = 0;
        _selectHeroSlot = false;
    }

    void Start()
    {
    }

    void Update()
    {
        if (null != m_heroManageInfo
            && null != _heroPortraitSprite)
        {
            if (m_heroManageInfo.eState == HeroManageSystem.HERO_STATE.COOLTIME)
            {
                // Casting to float keeps the fraction. For example, nCoolTime 10 and
                // nRemainCoolTime 4 give a fill of 1 - 0.4 = 0.6. The fill reaches 1 as the
                // remaining time reaches 0.
                _heroPortraitSprite.fillAmount = 1f - ((float)m_heroManageInfo.nRemainCoolTime / (float)m_heroManageInfo.nCoolTime);
            }
            else
            {
                _heroPortraitSprite.fillAmount = 1f;
            }
        }
    }

    public void InitializeElement()
    {
        // Every path must exist under this object, or the chained .gameObject and GetComponent
        // calls throw.
        _heroCostObject = transform.Find(PVEPath._herocost).gameObject;
        _heroCostLabel = transform.Find(PVEPath._herocostlabel).GetComponent<UILabel>();
        _heroTypeObject = transform.Find(PVEPath._herotypeobject).gameObject;
        _heroTypeSprite = transform.Find(PVEPath._herotypesprite).GetComponent<UISprite>();
        _heroDeath = transform.Find(PVEPath._herodeath).gameObject;
        _heroPortraitSprite = transform.Find(PVEPath._heroportrait2).GetComponent<UISprite>();
        _heroPortraitSpriteUnable = transform.Find(PVEPath._herounableport).GetComponent<UISprite>();

        _heroCostObject.SetActive(false);
        // Placeholder text. SetData overwrites it with the hero's level.
        _heroCostLabel.text = "1";
        _heroTypeObject.SetActive(true);
        _heroDeath.SetActive(false);
        _heroPortraitSprite.color = _enableColor;

        UIButton btn = transform.GetComponent<UIButton>();
        // NGUI binds the handler by method name, so OnClickHero must keep this exact name.
        btn.onClick.Add(new EventDelegate(this, "OnClickHero"));
    }

    public void SetData(HeroManageSystem.HeroInfo heroManageInfo, int slotindex)
    {
        _heroSlotIndex = slotindex;
        _selectHeroSlot = false;
        m_heroManageInfo = heroManageInfo;
        heroInfo hero;
        TableManager.Get().m_HeroInfoTable.GetData(m_heroManageInfo.lHeroCode, out hero);

        _heroTypeObject.SetActive(true);
        _heroCostObject.SetActive(false);
        // The cost label shows the hero's level, not a cost.
        _heroCostLabel.text = heroManageInfo.nLevel.ToString();

        modelInfo cinfo;
        TableManager.Get().m_ModelInfoTable.GetData(hero.modelCode, out cinfo);
        _heroPortraitSprite.spriteName = cinfo.modelCodeName;
        _heroPortraitSpriteUnable.spriteName = cinfo.modelCodeName;
        _heroTypeSprite.spriteName = string.Format(PVEUIString._herotype, hero.type); //atk type
        // Clears any death overlay left by an earlier binding, so a reused button starts
        // clickable.
        AbleState();
    }

    public void DeathState()
    {
        // Besides the grey tint, the active death overlay makes OnClickHero ignore clicks.
        _heroPortraitSprite.color = _unableColor;
        _heroDeath.SetActive(true);
    }

    public void AbleState()
    {
        _heroPortraitSprite.color = _enableColor;
        _heroDeath.SetActive(false);
    }

    public bool GetSelected()
    {
        return _selectHeroSlot;
    }

    public int GetSlotIndex()
    {
        return _heroSlotIndex;
    }

    public HeroManageSystem.HERO_STATE GetHeroState()
    {
        return m_heroManageInfo.eState;
    }

    /// <summary>
    /// Deploys without the null, death and state checks that OnClickHero applies, and only in
    /// extermination mode.
    /// </summary>
    public void AutoCall()
    {
        print("First call ");
        if (PVEStage.Get().GetGameMode() == PVEGameType.extermination)
        {
            _selectHeroSlot = true;
            // Heroes use entry 2 of the step's position list, while unit cards use entries 0 and
            // 1. nID and nValue become x and y.
            var deployPos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[2];
            Vector3 deployPosition = new Vector3(deployPos.nID, deployPos.nValue, 0);
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE, deployPosition, m_heroManageInfo.cardData);
        }
    }

    public void OnClickHero()
    {
        if (null == m_heroManageInfo)
        {
            return;
        }
        // The death check comes before the state check, so a dead hero is rejected whatever its
        // state.
        if (true == _heroDeath.activeSelf)
        {
            print("unable hero");
            return;
        }

        print("hero buttton click");
        // Only the IDEL state may deploy. A hero in cooldown or in any other state is ignored.
        if (m_heroManageInfo.eState != HeroManageSystem.HERO_STATE.IDEL)
        {
            return;
        }

        // Any other game mode does nothing and leaves _selectHeroSlot false.
        switch (PVEStage.Get().GetGameMode())
        {
            case PVEGameType.extermination:
                _selectHeroSlot = true;

                {
                    var deployPos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[2];
                    Vector3 deployPosition = new Vector3(deployPos.nID, deployPos.nValue, 0);
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE, deployPosition, m_heroManageInfo.cardData);
                }
                break;
            case PVEGameType.objectDefense:
                _selectHeroSlot = true;

                {
                    // In object defense the map manager supplies the deploy position directly,
                    // instead of the step's position list.
                    var deployPos = PVEMapManager.Get().GetDeployPos();

                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE, deployPos, m_heroManageInfo.cardData);
                }
                break;
        }
    }
}
