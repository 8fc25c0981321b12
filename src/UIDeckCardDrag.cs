/*
 * Drives one unit card in the in-game deck bar: it mirrors the card's count, mana cost and
 * cooldown on child sprites and turns taps into unit-creation requests. SetData supplies the card
 * data and a mana system, and Update does nothing until both are set. A matching
 * GAME_MANA_SYSTEM_INIT event can also supply the mana system. Update recomputes the card's look
 * every frame through SetState. The world-event handler registered in Awake toggles interactable
 * on game-state changes and flashes the card when a matching unit is queued. OnClickUnitCard
 * checks replay, tutorial, interactable and cooldown before posting UI_INPUT_UNIT_CREATE.
 */
using UnityEngine;

public class UIDeckCardDrag : UIDragDropItem
{
    //{ Local Variable
    private long m_lUnitCode;
    private string m_strUnitModelCode;
    private UnitCardData m_data;

    private GameManaSystem m_ManaSystem;

    private string strClassIconName;
    private string strCostIcon;
    private UISprite m_labelCost;
    private UISprite m_spriteCharacterIcon;
    private UISprite m_spriteClassIcon;
    private UISprite m_spriteCostIcon;
    private UISprite m_spriteDeath;
    private UISprite m_spriteCostNoneBG;
    private UNIT_MODEL_TYPE eModelType;
    private UnityEngine.GameObject m_objCoolTIme;
    private UISprite m_spriteCollTimeGauge;
    private UILabel m_labelCoolTimeLabel;

    private UnityEngine.GameObject m_objGroupInfo;
    private TweenScale m_tweenScaleClick;
    private TweenAlpha m_tweenAlphaClick;

    /// <summary>
    /// Starts at -1 so Update writes the cost sprite on its first frame with data, and afterwards
    /// only when the cost changes.
    /// </summary>
    private int nPreCost = -1;
    //}

    private enum STATE
    {
        /// <summary>
        /// STANDBY is usable. LEAK_MANA shows the cost-none background. USED also shows the death
        /// mark and swaps the cost icon to its "_None" variant.
        /// </summary>
        STANDBY     = 0,
        LEAK_MANA   = 1,
        USED        = 2
    };

    /// <summary>
    /// Reads m_data, so it is valid only after SetData.
    /// </summary>
    public int nCost { get { return m_data.nCost; } }
    protected override void Awake()
    {
        base.Awake();

        m_objGroupInfo = gameObject;
        // Both click tweens come from the same child; PlayClickEffect runs only when both were
        // found.
        m_tweenScaleClick = UnityUtil.FindChildComponent<TweenScale>( gameObject, "Sprite_Click_Effect" );
        m_tweenAlphaClick = UnityUtil.FindChildComponent<TweenAlpha>( gameObject, "Sprite_Click_Effect" );

        m_spriteCharacterIcon       = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Unit_Character" );
        m_spriteClassIcon           = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Type_Class" );
        m_spriteDeath                = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Death" );
        m_spriteCostIcon            = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Cost" );
        m_spriteCostNoneBG          = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Cost_None" );
        // The cost is drawn as a sprite named "Num_<cost>" on this child.
        m_labelCost                 = UnityUtil.FindChildComponent<UISprite>( m_objGroupInfo, "Sprite_Unit_Cost" );
        m_objCoolTIme               = UnityUtil.FindChildGameObject( m_objGroupInfo, "Sprite_CoolTime" );
        m_spriteCollTimeGauge       = UnityUtil.FindChildComponent<UISprite>( m_objCoolTIme, "Sprite_Gauge" );
        m_labelCoolTimeLabel        = UnityUtil.FindChildComponent<UILabel>( m_objCoolTIme, "Label_Time" );

        strCostIcon = "Char_Type_Cost";
        m_ManaSystem = null;

        // All three events go to one handler that switches on the event type; OnDestroy removes
        // the same three.
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT,    new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE,        new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UNIT_QUEUE_ADDED,         new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
    }

    void OnDestroy()
    {
        GameWorldEventManager.Get().RemoveListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT,     new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
        GameWorldEventManager.Get().RemoveListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE,         new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
        GameWorldEventManager.Get().RemoveListener( WORLD_EVENT_TYPE.UNIT_QUEUE_ADDED,          new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
    }

    protected override void Start()
    {
        base.Start();

        // The card keeps this greyed look until Update has both data and a mana system to judge
        // from.
        SetState( STATE.LEAK_MANA );
    }

    protected override void Update()
    {
        base.Update();
        if( m_data != null && m_ManaSystem != null )
        {
            // Checks run in priority order. An exhausted card (count 0) shows USED even if mana
            // would suffice; otherwise missing mana or a failed CheckUseCard greys it.
            if( m_data.m_nCount == 0 )
            {
                SetState( STATE.USED );
            }
            else if( ! m_ManaSystem.CheckMana( m_data.nCost )  || !m_data.CheckUseCard() )
            {
                SetState( STATE.LEAK_MANA );
            }
            else
            {

                SetState( STATE.STANDBY );
            }
            
            if ( nPreCost != m_data.nCost)
            {
                m_labelCost.spriteName = "Num_" + m_data.nCost.ToString();
            }
            nPreCost = m_data.nCost;

            if( m_data.m_nCoolDown > 0 )
            { 
                m_objCoolTIme.SetActive( true );

                // The gauge fills as the cooldown runs down, e.g. 2500 left of 5000 gives 0.5. The
                // label shows m_nCoolDown / 1000 + 1 with integer division: 2500 gives 3, 2000
                // gives 3, and 999 gives 1.
                m_spriteCollTimeGauge.fillAmount    = 1.0f - ( (float)m_data.m_nCoolDown / (float)m_data.nInitCoolDown );
                m_labelCoolTimeLabel.text           = ( m_data.m_nCoolDown / 1000 + 1 ).ToString();
            }
            else
            {
                m_objCoolTIme.SetActive( false );
            }
        }
    }

    public void SetData( UnitCardData data, GameManaSystem manaSystem )
    {
        m_data = data;
        m_ManaSystem = manaSystem;

        m_lUnitCode = (int)m_data.m_lCode;

        // Hero cards take their model from the card's parameter and only store the model code
        // name. The character, cost and class sprites and eModelType are set only in the non-hero
        // branch.
        if( data.IsHeroCard() )
        {
            modelInfo modelinfo;
            
            TableManager.Get().m_ModelInfoTable.GetData( m_data.m_Parameter.ModelCode, out modelinfo);
            
            m_strUnitModelCode = modelinfo.modelCodeName;
        }
        else
        {
            unitInfo uInfo;
           
              // Non-hero cards resolve unit code to unit info, then unit info to model info. The
              // model code name serves as the character sprite name and is parsed into eModelType.
              TableManager.Get().m_UnitInfoTable.GetData( m_lUnitCode, out uInfo);
            
            modelInfo modelinfo;
            
              TableManager.Get().m_ModelInfoTable.GetData( uInfo.modelCode, out modelinfo);
            
            m_strUnitModelCode = modelinfo.modelCodeName;

            m_spriteCharacterIcon.spriteName = m_strUnitModelCode;
            eModelType = (UNIT_MODEL_TYPE)UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>( m_strUnitModelCode );

            m_labelCost.spriteName      = "Num_" + m_data.nCost.ToString();

            // The class icon name is built from the unit type. SetState writes this same name back
            // on every call.
            strClassIconName = "Char_Type_" + uInfo.type;
            m_spriteClassIcon.spriteName    = strClassIconName;
        }
    }

    private void SetState( STATE eState )
    {
        // SetState is called every frame from Update, and each case sets all four sprites it
        // manages, so the look never depends on the previous state.
        switch( eState )
        {
            case STATE.STANDBY:
                m_spriteCostIcon.spriteName             = strCostIcon;
                m_spriteCostNoneBG.gameObject.SetActive( false );
                m_spriteDeath.gameObject.SetActive( false );

                m_spriteClassIcon.spriteName = strClassIconName;
                break;
            case STATE.LEAK_MANA:
                m_spriteCostIcon.spriteName             = strCostIcon;
                m_spriteCostNoneBG.gameObject.SetActive( true );
                m_spriteDeath.gameObject.SetActive( false );
                    
                m_spriteClassIcon.spriteName = strClassIconName;
                break;

            case STATE.USED:
                m_spriteCostIcon.spriteName             = strCostIcon + "_None";
                m_spriteCostNoneBG.gameObject.SetActive( true );
                m_spriteDeath.gameObject.SetActive( true );
                m_spriteClassIcon.spriteName = strClassIconName;
                break;

            default:
                break;
        }
    }

    public void OnClickUnitCard()
    {
        // During a replay taps are ignored entirely, including the tutorial events below.
        if( GameWorld.Get().m_bReplay )
        {
            return;
        }

        // While the tutorial guide is active, a tap stops here when GetUnitTouch reports true.
        // Otherwise it fires the two guide events and continues to the normal checks.
        if( InGameGuide.Get().Use( false ) )
        {
            if( InGameGuide.Get().GetUnitTouch() )
            {
                return;
            }

            InGameGuide.Get().SetEvent( 9990401 );
            InGameGuide.Get().SetEvent( 9990408 );
        }
        
        // Not my turn.
        if( interactable && !m_data.IsHeroCard() ) return;

        // Check collTime.
        if( !m_data.CheckUseCard() ) return;

        // Reaching this point needs a card that passes CheckUseCard and is either a hero card or a
        // non-hero card while interactable is false, which PLAY sets. The spawn point depends on
        // the side: player type 0 uses x = -32.5 and any other type uses x = 32.5. The card data
        // travels as the second parameter.
        Vector3 leftPos = new Vector3( -32.5f, 0.0f, 0.0f );
        Vector3 rightPos = new Vector3( 32.5f, 0.0f, 0.0f );

        if( GameWorld.Get().eUserPlayerType == 0 )
        {
            GameWorldEventManager.Get().PostNotification( WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, leftPos, m_data );
        }
        else
        {
            GameWorldEventManager.Get().PostNotification( WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, rightPos, m_data );
        }
    }

    public void PlayClickEffect()
    {
        // Both tweens restart from the beginning, so repeated queueing replays the flash instead
        // of continuing a running one.
        if( m_tweenScaleClick && m_tweenAlphaClick )
        {
            m_tweenAlphaClick.ResetToBeginning();
            m_tweenAlphaClick.PlayForward();
            m_tweenScaleClick.ResetToBeginning();
            m_tweenScaleClick.PlayForward();
        }
    }

    public void WorldEventListener( WORLD_EVENT_TYPE eEventType, System.Object param1, System.Object param2 )
    {
        switch( eEventType )
        {
            case WORLD_EVENT_TYPE.UNIT_QUEUE_ADDED:

                UnitCardData data = (UnitCardData)param1;
                // Matching on both player type and card code makes only this card flash, and only
                // for units of its own side.
                if( data.ePlayerType == m_data.ePlayerType && data.m_lCode == m_data.m_lCode )
                {
                    PlayClickEffect();
                }
                break;

            case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT:

                GameManaSystem manaSystem = param1 as GameManaSystem;
                // Only the mana system of the local user's side is adopted; other sides' systems
                // leave m_ManaSystem unchanged.
                if( manaSystem.ePlayerType == GameWorld.Get().eUserPlayerType )
                {
                    m_ManaSystem = manaSystem;
                }
                break;

            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:

                GameManager.GameState eState = (GameManager.GameState)param1;
                // Only PLAY and PVP_UNIT_DEPLOY change anything here: PLAY clears interactable and
                // PVP_UNIT_DEPLOY sets it. OnClickUnitCard reads that flag for non-hero cards.
                switch( eState )
                { 
                    case GameManager.GameState.NONE:
                        break;

                    case GameManager.GameState.PLAY:        // Change State.

                        // Prohibition to touch.
                        interactable = false;
                        break;

                    case GameManager.GameState.PREPARE:
                        break;

                    case GameManager.GameState.PVP_UNIT_DEPLOY:

                        // Ready To Touch.
                        interactable = true;
                        break;
        
                    case GameManager.GameState.PVP_GAMEOVER_WIN:
                        break;
                    
                    case GameManager.GameState.PVP_GAMEOVER_LOSE:
                        break;
                    
                    case GameManager.GameState.UNIT_INIT_DEPLOY:
                        break;
                    
                    case GameManager.GameState.GAMEOVER:
                        break;

                    case GameManager.GameState.PVE_PAUSE:
                        break;

                    default:
                        break;
                }
                break;
        }
    }
}
