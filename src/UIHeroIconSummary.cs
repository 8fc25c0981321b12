/*
 * Shows one hero's portrait in a summary strip, switching between normal, death and in-use looks
 * and raising a low-health warning. SetData binds a hero entry and records its state. Update
 * compares that state each frame, and on a change ChangeIconState maps it to a look, subscribing
 * to the hero entity's events when it enters USING. The entity callback switches the icon to the
 * USING look once param2 reports DEPLOY. Only in that look does Update compare current to maximum
 * health against the threshold read in Start.
 */
using UnityEngine;

public class UIHeroIconSummary : MonoBehaviour
{
    private GameObject[] m_objChild;
    private enum CHILD_OBJECT
    {
        /// <summary>
        /// These enum names are also child object names: Awake looks up a child named after each
        /// value before MAX, so renaming a value means renaming the child.
        /// </summary>
        Sprite_Effect,      
        Sprite_Death,       
        MAX                 
    }

    public UISprite       m_spriteCharacter;
    public UISprite       m_spriteClassIcon;
    public UnityEngine.GameObject effectDeath;

    public UnityEngine.GameObject objWarnning;

    public enum STATE
    {
        NORMAL      = 0,
        DEATH       = 1,
        USING       = 2,
        MAX         = 3
    }
    
    private STATE                   m_eState;
    private HeroManageSystem.HeroInfo m_heroManageInfo;
    private HeroManageSystem.HERO_STATE eCurState;
    /// <summary>
    /// Fraction of maximum health at or below which the warning shows. Start replaces it from the
    /// common table when entry 57 exists.
    /// </summary>
    private float fHpWarnning = 0.2f;
    
    void Awake ()
    {
        m_heroManageInfo = null;
        m_objChild = new GameObject[(int)CHILD_OBJECT.MAX];
        for( int i = 0; i < (int)CHILD_OBJECT.MAX; ++i )
        {
        	// Enum.GetName turns index 0 and 1 into "Sprite_Effect" and "Sprite_Death".
        	m_objChild[i] = UnityUtil.FindChildGameObject(this.gameObject, System.Enum.GetName(typeof(CHILD_OBJECT), i));
        }

        effectDeath.SetActive( false );
    }


    void Start()
    {
        SetState( STATE.NORMAL );

        commonInfo info;
        if( TableManager.Get().m_CommonInfoTable.GetData(57L, out info ) )
        {
            // param is read as a percentage, e.g. 20 becomes 0.2.
            fHpWarnning = info.param/100.0f;
        }
    }

    public void SetData( HeroManageSystem.HeroInfo heroManageInfo )
    {
        m_heroManageInfo = heroManageInfo;

        heroInfo heroinfo;
        TableManager.Get().m_HeroInfoTable.GetData( m_heroManageInfo.lHeroCode, out heroinfo );
        modelInfo modelinfo;
        TableManager.Get().m_ModelInfoTable.GetData( heroinfo.modelCode, out modelinfo );

        m_spriteCharacter.spriteName    = modelinfo.modelCodeName;
        m_spriteClassIcon.spriteName    = "Char_Type_" + heroinfo.type;

        // Because the current state is recorded here, Update reacts only to later changes; the
        // state at binding time is never passed through ChangeIconState.
        eCurState                       = m_heroManageInfo.eState;
        if( objWarnning != null )
        {
            objWarnning.SetActive( false );
        }
    }

    void Update()
    {
        if( m_heroManageInfo != null )
        {
            if( m_heroManageInfo.eState != eCurState )
            {
                // ChangeIconState stores the new state in eCurState, so each change is handled
                // once.
                ChangeIconState(  m_heroManageInfo.eState );
            }

            if( m_eState == STATE.USING )
            {
                if( objWarnning != null )
                {
                    // Maximum health includes buffs. For example, 150 of 1000 gives 0.15, which is
                    // at or under the default 0.2, so the warning shows.
                    float fHpRate = (float)m_heroManageInfo.ettHeroData.nCurHP/(float)m_heroManageInfo.ettHeroData.GetParameterDataWithBuff( EntityParameter.NAME.MaxHealthPoint );

                    if( fHpRate  <= fHpWarnning )
                    {
                        objWarnning.SetActive( true );
                    }
                    else
                    {
                        objWarnning.SetActive( false );
                    }
                }
            }
        }
    }

    private void ChangeIconState( HeroManageSystem.HERO_STATE eState )
    {
        eCurState = eState;
        switch( eCurState )
        {
            // Every living state maps to the NORMAL look. USING also subscribes to the hero entity
            // so that a later DEPLOY state can switch to the USING look.
            case HeroManageSystem.HERO_STATE.STANDBY:
            {
                SetState( STATE.NORMAL );
            }
            break;

            case HeroManageSystem.HERO_STATE.COOLTIME:
            {
                SetState( STATE.NORMAL );
            }
            break;

            case HeroManageSystem.HERO_STATE.COMMAND_WAIT:
            {
                SetState( STATE.NORMAL );
            }
            break;
                
            case HeroManageSystem.HERO_STATE.USING:
            {
                SetState( STATE.NORMAL );
                // A subscription is added on each transition into USING.
                m_heroManageInfo.ettHeroData.RegisterNotifyEventCallback( entityHeroEventListener );
            }
            break;

            case HeroManageSystem.HERO_STATE.DIE:
            {
                if( objWarnning != null )
                {
                    objWarnning.SetActive( false );
                }
                
                // The warning is hidden first because Update stops refreshing it once the look
                // leaves USING.
                SetState( STATE.DEATH );
            }
            break;
            
            default:
                break;
        }
    }

    public void SetState( STATE eState )
    {
        m_eState = eState;
        switch( m_eState )
        {
            case STATE.NORMAL:
            {
                m_objChild[(int)CHILD_OBJECT.Sprite_Death].SetActive( false );
                m_objChild[(int)CHILD_OBJECT.Sprite_Effect].SetActive( false );

                m_spriteCharacter.color     = new Color32(255, 255, 255, 255);
                m_spriteClassIcon.color     = new Color32(255, 255, 255, 255);
            }
            break;
            
            case STATE.DEATH:
            {
                m_objChild[(int)CHILD_OBJECT.Sprite_Death].SetActive( true );
                m_objChild[(int)CHILD_OBJECT.Sprite_Effect].SetActive( false );

                // This is the same 70-grey tint the main hero icon uses for death. effectDeath is
                // turned on here, and SetState never turns it back off.
                m_spriteCharacter.color     = new Color32(70, 70, 70, 255);
                m_spriteClassIcon.color     = new Color32(70, 70, 70, 255);
                effectDeath.SetActive( true );
            }
            break;
            
            case STATE.USING:
            {
                m_objChild[(int)CHILD_OBJECT.Sprite_Death].SetActive( false );
                m_objChild[(int)CHILD_OBJECT.Sprite_Effect].SetActive( true );

                m_spriteCharacter.color     = new Color32(255, 255, 255, 255);
                m_spriteClassIcon.color     = new Color32(255, 255, 255, 255);
            }
            break;
            
            default:
                break;
        }        
    }
    
    public void entityHeroEventListener( Entity.ENTITY_EVENT eEventName, System.Object param1 = null, System.Object param2 = null )
    {
        switch( eEventName )
        {
            case Entity.ENTITY_EVENT.STATE_CHANGE:
            {
                // Only param2 is checked: the icon takes the USING look when param2 is DEPLOY, and
                // param is not used.
                Entity.STATE param = (Entity.STATE)param1; 
                      Entity.STATE param_2 = (Entity.STATE)param2;
                      
                      if( param_2 == Entity.STATE.DEPLOY )
                      {
                          SetState( STATE.USING );
                      }
            }
            break;

            default:
            break;
        }
    }

    /// <summary>
    /// Sends the same deployment request as the main hero icon but without the tutorial event; only
    /// a STANDBY hero posts UI_INPUT_HERO_CREATE.
    /// </summary>
    public void OnClickHeroDepolyBtnHandler()
    {
        if( m_heroManageInfo == null )
        {
            return;
        }

        if( m_heroManageInfo.eState != HeroManageSystem.HERO_STATE.STANDBY )
        {
            return;
        }

        GameWorldEventManager.Get().PostNotification(
            WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE,
            GameWorldUtil.GetHeroGenPos( GameWorld.Get().eUserPlayerType ),
            m_heroManageInfo.cardData
        );
    }
}
