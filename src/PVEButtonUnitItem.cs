/*
 * A draggable unit card in the PVE in-game UI, built on NGUI's UIDragDropItem. SetData attaches a
 * UnitCardData, reads the unit and model tables for cost, type and sprite names, and fills the
 * labels. Every frame Update mirrors the card's shared count into its label and shows the
 * not-exist overlay at zero. It also shows the disabled overlay while the in-game UI reports less
 * available cost than the unit needs. During the UNITDEPLOY step, dragging moves a preview model
 * over the ray-checked ground, and release posts a unit-create notification. During PVEPLAY, a
 * click posts that notification at a map position picked by mode and unit type. The drag and click
 * handlers both refuse to act while either overlay is active.
 */
using System;
using UnityEngine;

public class PVEButtonUnitItem : UIDragDropItem
{
    /// <summary>
    /// Stays false until Start, so drag callbacks before then return at once.
    /// </summary>
    bool bDragAble = false;

    public UILabel _unitLabelCount;
    public UILabel _unitLabelCost;
    public UISprite _unitSpriteClass;
    public UISprite _unitSpriteChar;

    public GameObject _unitDisenable;
    public GameObject _unitNotExist;


    /// <summary>
    /// Shared card data. Update polls its m_nCount, so counts changed elsewhere appear on the card.
    /// </summary>
    UnitCardData m_data;

    long m_lUnitCode;
    string m_strUnitModelCode;
    int m_nCost;

    UNIT_MODEL_TYPE eModelType;
    public int nCost
    {
        get { return m_nCost; }
    }

    /// <summary>
    /// The count last shown on the label. Update rewrites the labels only when the card's count
    /// differs from it.
    /// </summary>
    int m_nCurCount;

    /// <summary>
    /// Preview model created on the first drag move and handed back on release.
    /// </summary>
    GameObject m_unitModel;
    public string m_strUnitType;

    //click effect
    public TweenScale m_tweenScaleClick;
    public TweenAlpha m_tweenAlphaClick;

    protected override void Awake()
    {
        base.Awake();

        InitializeElement();
    }

    protected override void Start()
    {
        bDragAble = true;
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Example: the count drops from 3 to 2, the label is rewritten and the cache becomes 2.
        // When it reaches 0 the not-exist overlay appears, which also stops UpdateCheckPossible
        // from changing the disabled overlay.
        if (m_data != null && m_nCurCount != m_data.m_nCount)
        {
            _unitLabelCount.text = string.Format(PVEUIString._unitcount, m_data.m_nCount);
            _unitLabelCost.text = m_nCost.ToString();
            m_nCurCount = m_data.m_nCount;
            if (m_nCurCount == 0)
            {
                _unitNotExist.SetActive(true);
            }
        }

        UpdateCheckPossible();
        
        // If anything has turned the collider or drag scroll view off, they are turned back on
        // here each frame, so the card stays clickable and scrollable.
        if(GetComponent<BoxCollider>().enabled == false)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
        if (GetComponent<UIDragScrollView>().enabled == false)
        {
            GetComponent<UIDragScrollView>().enabled = true;
        }
    }

    /// <summary>
    /// The comparison is strict. With a possible cost of 5, a unit costing 7 is disabled, while a
    /// unit costing exactly 5 stays enabled.
    /// </summary>
    public void UpdateCheckPossible()
    {
        //토대 존재하지 않으면
        if(_unitNotExist.activeSelf == true)
        {
            return;
        }
        //토대 존재하고 수치 미달이면
        if ((PVEUIManager.Get().GetInGameUI() as InGameUI).PossibleCost() < m_nCost)
        {
            _unitDisenable.SetActive(true);
        }
        //토대 존재 하고 수치 있으면
        else
        {
            _unitDisenable.SetActive(false);
        }
    }

    public void InitializeElement()
    {
        _unitLabelCount = transform.Find(PVEPath._unitnum).GetComponent<UILabel>();
        _unitLabelCost = transform.Find(PVEPath._unitcostlabel).GetComponent<UILabel>();
        _unitSpriteClass = transform.Find(PVEPath._unittypesprite).GetComponent<UISprite>();
        _unitSpriteChar = transform.Find(PVEPath._unitcharsprite).GetComponent<UISprite>();

        _unitDisenable = transform.Find(PVEPath._unitenable).gameObject;
        _unitDisenable.SetActive(false);
        _unitNotExist = transform.Find(PVEPath._unitexist).gameObject;
        _unitNotExist.SetActive(false);

        // The scale and alpha tweens both live on the same click-effect child.
        m_tweenScaleClick = transform.Find(PVEPath._unitclick).GetComponent<TweenScale>();
        m_tweenAlphaClick = transform.Find(PVEPath._unitclick).GetComponent<TweenAlpha>();

        UIButton btn = transform.GetComponent<UIButton>();
        // Bound by method name, so OnClickUnit must keep this name.
        btn.onClick.Add(new EventDelegate(this, "OnClickUnit"));
        m_nCurCount = 0;
    }

    public void SetData(UnitCardData data)
    {
        m_data = data;

        // 유닛코드/외형/갯수/코스트/클래스/종류
        m_lUnitCode = (int)m_data.m_lCode;

        // For a hero code only the model name is set. Cost, labels, model type and m_nCurCount
        // keep their earlier values.
        ENTITY_TYPE eType = GameWorldUtil.GetUnitTypeByCode(m_lUnitCode);
        if (eType == ENTITY_TYPE.HERO)
        {
            heroInfo HeroInfo;
            TableManager.Get().m_HeroInfoTable.GetData(m_lUnitCode, out HeroInfo);
            modelInfo cinfo;
            TableManager.Get().m_ModelInfoTable.GetData(HeroInfo.modelCode, out cinfo);
            m_strUnitModelCode = cinfo.modelCodeName;
        }
        else if (eType == ENTITY_TYPE.UNIT)
        {
            unitInfo UnitInfo;
            TableManager.Get().m_UnitInfoTable.GetData(m_lUnitCode, out UnitInfo);

            modelInfo cinfo;
            TableManager.Get().m_ModelInfoTable.GetData(UnitInfo.modelCode, out cinfo);
            m_strUnitModelCode = cinfo.modelCodeName;

            m_nCost = UnitInfo.cost;
            // The model type is parsed from the model name. It is the key used to create and
            // remove the drag preview.
            eModelType = (UNIT_MODEL_TYPE)UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(m_strUnitModelCode);

            _unitLabelCount.text = string.Format(PVEUIString._unitcount, m_data.m_nCount);
            _unitSpriteClass.spriteName = string.Format(PVEUIString._herotype, UnitInfo.type);
            m_strUnitType = UnitInfo.type;
            _unitLabelCost.text = m_nCost.ToString();
            _unitSpriteChar.spriteName = string.Format(PVEUIString._charStr, m_strUnitModelCode);
            
            // Syncing the cache here keeps Update from rewriting the labels on the next frame.
            m_nCurCount = m_data.m_nCount;
        }
    }

    /// <summary>
    /// Checks run in a fixed order: started, deploy step, affordable, then in stock. The preview
    /// follows the ray hit at a fixed height of 2 and is hidden when the ray misses.
    /// </summary>
    protected override void OnDragDropMove(Vector2 delta)
    {
        if (!bDragAble)
            return;
        if (PVEGame.Get().STEPACTION != StepAction.UNITDEPLOY)
            return;
        if (_unitDisenable.activeSelf == true)
            return;
        if(_unitNotExist.activeSelf == true)
            return;

        if (null == m_unitModel)
        {
            // Created once per drag. Later moves reuse the same object.
            m_unitModel = GameWorldInterface.Get().CreateUnitGameObject((int)eModelType);
        }
        Vector3 deployPos;
        if (GameWorldUtil.IsRayCheckDepoly(out deployPos, GameWorld.Get().eUserPlayerType) == true)
        {
            m_unitModel.SetActive(true);
            deployPos.y = 2f;
            m_unitModel.transform.position = deployPos;
        }
        else
        {
            m_unitModel.SetActive(false);
        }
    }

    protected override void OnDragDropStart()
    {
        if (!bDragAble)
            return;

        base.OnDragDropStart();

        if (PVEGame.Get().STEPACTION != StepAction.UNITDEPLOY)
            return;
        if (_unitDisenable.activeSelf == true)
            return;
        if (_unitNotExist.activeSelf == true)
            return;
    }

    protected override void OnDragDropEnd()
    {
        if (!bDragAble)
            return;

        base.OnDragDropEnd();

        if (PVEGame.Get().STEPACTION != StepAction.UNITDEPLOY)
            return;
        if (_unitDisenable.activeSelf == true)
            return;
        if (_unitNotExist.activeSelf == true)
            return;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (!bDragAble)
        {
            return;
        }
        base.OnDragDropRelease(surface);

        if (PVEGame.Get().STEPACTION != StepAction.UNITDEPLOY)
            return;
        if (_unitDisenable.activeSelf == true)
            return;
        if (_unitNotExist.activeSelf == true)
            return;

        Vector3 deployPos;
        // A unit is created only when the release point passes the ray check. GetPVEDepolyPostion
        // then adjusts the position by reference, based on the unit's quantity.
        if (GameWorldUtil.IsRayCheckDepoly(out deployPos, GameWorld.Get().eUserPlayerType) == true)
        {
            GameWorldUtil.GetPVEDepolyPostion(ref deployPos, GameWorldUtil.GetUnitQuantity(m_lUnitCode)
                , GameWorld.Get().eUserPlayerType);

            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, deployPos, m_data);
        }
        // mCollider and mDragScrollView come from the base class and are switched back on after
        // the drop.
        if (null != mCollider)
            mCollider.enabled = true;
        if (null != mDragScrollView)
            mDragScrollView.enabled = true;

        // The field is cleared so the next drag creates a fresh preview.
        GameWorldInterface.Get().RemoveUnitGameObject((int)eModelType, m_unitModel);
        m_unitModel = null;

        (PVEUIManager.Get().GetInGameUI() as InGameUI).RefreshCost();
    }

    /// <summary>
    /// Sets the overlay from outside. While the card exists, UpdateCheckPossible recomputes it on
    /// the next frame.
    /// </summary>
    public void UnitPossibleControl(bool view)
    {
        _unitDisenable.SetActive(view);
    }

    public void OnClickUnit()
    {
        print("unit click " + m_strUnitModelCode);
        if (_unitDisenable.activeSelf == true)
        {
            return;
        }
        if (_unitNotExist.activeSelf == true)
            return;

        // Clicks deploy only during PVEPLAY, while drags deploy only during UNITDEPLOY.
        if (PVEGame.Get().STEPACTION == StepAction.PVEPLAY)
        {
            ClickEffect();
            DoPlayClick();
        }
    }

    public void ClickEffect()
    {
        if (m_tweenScaleClick && m_tweenAlphaClick)
        {
            m_tweenAlphaClick.ResetToBeginning();
            m_tweenAlphaClick.PlayForward();

            m_tweenScaleClick.ResetToBeginning();
            m_tweenScaleClick.PlayForward();
        }
    }

    public void DoPlayClick()
    {
        switch (PVEStage.Get().GetGameMode())
        {
            case PVEGameType.extermination:
                // Entry 0 is the default, and melee and tank types replace it below.
                var deployPos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[0];

                // Melee and tank spawn at map position 1; range, magic and any other type use
                // position 0. A null unit type also uses position 0.
                if (m_strUnitType == "melee" || m_strUnitType == "tank")
                {
                    deployPos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[1];
                }
                else if (m_strUnitType == "range" || m_strUnitType == "magic")
                {
                    deployPos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[0];
                }

                // As with the hero button, nID and nValue become x and y, and z is 0.
                Vector3 deployPosition = new Vector3(deployPos.nID, deployPos.nValue, 0);

                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, deployPosition, m_data);
                
                // 이때 마다 유닛 배치 초기화 시간 갱신.
                if (PVEGame.Get().m_isDeployUnitHero == false)
                {
                    PVEGame.Get().m_isDeployUnitHero = true;
                    GameWorld.Get().GetPveInfo().STEPSTART = true;
                }
                break;
            case PVEGameType.objectDefense:
                // Object defense ignores the unit type, uses the map manager's position and leaves
                // the deploy flag untouched.
                var deployPositionStep = PVEMapManager.Get().GetDeployPos();
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, deployPositionStep, m_data);
                break;
        }
    }

}
