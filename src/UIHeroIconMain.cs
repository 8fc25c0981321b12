/*
 * Shows one hero slot on the main in-game bar and lets a tap request that hero's deployment.
 * SetData binds a hero entry from the hero manager and fills the portrait and class sprites from
 * the hero and model tables. Update then follows the entry's state each frame, greying the icon on
 * death and filling the portrait as the cooldown passes. Start greys the icon unless a tutorial is
 * playing.
 */
using UnityEngine;

public class UIHeroIconMain : MonoBehaviour
{
    private UISprite m_spriteHeroCharacter;
    private UISprite m_spriteHeroCharacterBg;
    private UISprite m_spriteHeroBG;
    private UISprite m_spriteDeathIcon;
    private UISprite m_spriteClassIcon;
    /// <summary>
    /// The death tint scales RGB down to 70 of 255 and keeps full alpha; NormalColor leaves the
    /// sprites untinted.
    /// </summary>
    private static Color32 DeathColor = new Color32( 70, 70, 70, 255 );
    private static Color32 NormalColor = new Color32(255, 255, 255, 255 );
    private HeroManageSystem.HeroInfo m_heroManageInfo;

    void Awake()
    {
        m_spriteHeroCharacter   = UnityUtil.FindChildComponent<UISprite>( gameObject, "Sprite_Hero_Character" );
        m_spriteHeroCharacterBg = UnityUtil.FindChildComponent<UISprite>( gameObject, "Sprite_Hero_Character_Bg" );
        m_spriteHeroBG          = UnityUtil.FindChildComponent<UISprite>( gameObject, "Sprite_Hero_Bg" );
        m_spriteDeathIcon       = UnityUtil.FindChildComponent<UISprite>( gameObject, "Sprite_Death" );
        m_spriteClassIcon       = UnityUtil.FindChildComponent<UISprite>( UnityUtil.FindChildGameObject( gameObject, "Group_Type" ), "Sprite_Type_Class_1" );
    }

    void Start()
    {
        if( TutorialManager.Get() != null && TutorialManager.Get().isPlay() )
        {
            return;
        }

        // Update never restores the normal look; only SetIconStateAble, called from SetData, does.
        SetIconStateDeath();
    }

    void Update()
    {
        if( m_heroManageInfo != null && m_spriteHeroCharacter != null )
        {
            if( m_heroManageInfo.eState == HeroManageSystem.HERO_STATE.DIE )
            {                
                SetIconStateDeath();
            }
            else if( m_heroManageInfo.eState == HeroManageSystem.HERO_STATE.COOLTIME )
            {
                // The portrait fills as the cooldown elapses: 3000 remaining of 10000 gives 0.7,
                // and 0 remaining gives a full portrait.
                m_spriteHeroCharacter.fillAmount = 1.0f - ( (float)m_heroManageInfo.nRemainCoolTime / (float)m_heroManageInfo.nCoolTime );
            }
            else
            {
                m_spriteHeroCharacter.fillAmount = 1.0f;
            }
        }
    }

    public void SetData( HeroManageSystem.HeroInfo heroManageInfo )
    {
        m_heroManageInfo = heroManageInfo;
        heroInfo heroinfo;
        TableManager.Get().m_HeroInfoTable.GetData( m_heroManageInfo.lHeroCode, out heroinfo );

        SetIconStateAble();

        modelInfo modelinfo;
        TableManager.Get().m_ModelInfoTable.GetData( heroinfo.modelCode, out modelinfo );

        // The portrait and its background both use the model code name as sprite name; the class
        // icon is "Char_Type_" plus the hero type.
        m_spriteHeroCharacter.spriteName    = modelinfo.modelCodeName;
        m_spriteHeroCharacterBg.spriteName  = modelinfo.modelCodeName;
        m_spriteClassIcon.spriteName        = "Char_Type_" + heroinfo.type;
    }

    private void SetIconStateDeath()
    {
        m_spriteHeroCharacter.color     = DeathColor;
        m_spriteHeroBG.color            = DeathColor;
        m_spriteClassIcon.color         = DeathColor;

        m_spriteDeathIcon.gameObject.SetActive( true );
    }

    private void SetIconStateAble()
    {
        m_spriteHeroCharacter.color     = NormalColor;
        m_spriteHeroBG.color            = NormalColor;
        m_spriteClassIcon.color         = NormalColor;

        m_spriteDeathIcon.gameObject.SetActive( false );
    }

    public void OnClickHeroDepolyBtnHandler()
    {
        if( m_heroManageInfo == null )
        {
            return;
        }

        // The tutorial event fires on any tap with a bound hero, before the state check, so it
        // fires even when no deployment follows.
        if( InGameGuide.Get().Use( false ) )
        {
            InGameGuide.Get().SetEvent( 9990413 );
        }

        // Only a STANDBY hero can be deployed; taps in any other state, such as cooldown or death,
        // end here.
        if( m_heroManageInfo.eState != HeroManageSystem.HERO_STATE.STANDBY )
        {
            return;
        }

        // The spawn position comes from the user's side, and cardData goes as the event's second
        // parameter.
        GameWorldEventManager.Get().PostNotification(
            WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE,
            GameWorldUtil.GetHeroGenPos( GameWorld.Get().eUserPlayerType ),
            m_heroManageInfo.cardData
        );
    }
}
