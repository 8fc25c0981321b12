/*
 * Routes world events to one side's in-game controls: mana gauge, unit deck list, skill info
 * label, skill icons and hero icons. Awake subscribes WorldEventListener, and each case first
 * resolves which player this box stands for, the enemy when bEnemy is set. Payloads for the other
 * player are dropped. Init events hand the system objects to the child widgets. Hero creation and
 * death switch between the skill icon panel and the hero icon panel.
 */
using UnityEngine;

public class UIInGameControlBox : MonoBehaviour
{
    /// <summary>
    /// When true, the box follows the enemy player's data instead of the local user's.
    /// </summary>
    public bool                         bEnemy;
    /// <summary>
    /// Any of these widget references may be left null; every handler below checks before using
    /// one.
    /// </summary>
    public UIInGameSkillInfoLabel       skillInfoLabel      = null;
    public UIInGameManaGaugeBar         manaGaugeBar        = null;
    public UISkillIconManager           skillIconManager    = null;
    public UIInGameUnitDeckControll     unitList            = null;
    public UIHeroIconMainManager        heroIconManager     = null;


    void Awake()
    {
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT,       new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE,   new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT,        new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT,   new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.HERO_CREATE,              new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.HERO_DIE,                 new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,           new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT,   new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
    }
		
	/// <summary>
	/// param1 carries the payload, whose type depends on the case (message data, hero system, mana
	/// system, deck data or Entity); param2 is not read.
	/// </summary>
	public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch( eEventType )
		{
		case WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL:
			{
				// Every case opens with this same lookup, so a message for the other side never
				// reaches this box's widgets.
				ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
				UIInGameSkillInfoLabel.SkillInfoMsgData msgData = (UIInGameSkillInfoLabel.SkillInfoMsgData) param1;
				if( skillInfoLabel != null && msgData._eType == eType ) 
				{
					// The message data is wrapped in a new SkillInfoMsg before it is handed to the
					// label.
					skillInfoLabel.Add(new UIInGameSkillInfoLabel.SkillInfoMsg(msgData));
				}
			}
			break;
		case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT:
			{
				ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
				
				HeroManageSystem heroSystem = (HeroManageSystem)param1;

				if (eType == heroSystem.ePlayerType && heroIconManager != null)
				{
					heroIconManager.Init(heroSystem);
				}
			}
			break;
		case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT:
		{
			ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
			
			GameManaSystem manaSystem = (GameManaSystem)param1;
            
			if( eType == manaSystem.ePlayerType ) 
			{
				if( manaGaugeBar != null )
				{
					// The same mana system object is given to both the gauge and the unit list.
					manaGaugeBar.Init( manaSystem );
				}
                
				if( unitList != null )
				{
					unitList.SetManaSystem( manaSystem );
				}
			}
		}
		break;
		case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE:
		{
			ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
			GameManaSystem manaSystem = (GameManaSystem) param1;
			
			if( eType == manaSystem.ePlayerType ) 
			{
				if( manaGaugeBar != null )
				{
					// A data change only asks the gauge to reposition and passes it nothing from
					// the event.
					manaGaugeBar.RepositionManaGaugeBar();	
				}
			}
		}
		break;
		
		case WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT:
		{
			ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
			
			InGameDeckData deckData = (InGameDeckData)param1;
			
			if( deckData.ePlayerType == eType )
			{
				if( unitList != null )
				{
					unitList.SetDeckSystem( deckData );
				}
			}
		}
		break;
		
		case WORLD_EVENT_TYPE.HERO_CREATE:
		{
			ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
			Entity ett = param1 as Entity;
			
			if (ett.ePlayerType == eType)
			{
                // SKille
				if ( skillIconManager != null)
				{
					// While the hero lives, the skill icons are set up for that entity and shown
					// and the hero icon panel is hidden; HERO_DIE reverses both.
					skillIconManager.Init( ett );
					skillIconManager.gameObject.SetActive(true);
				}
				
                // Hero
				if ( heroIconManager != null)
				{
					heroIconManager.gameObject.SetActive(false);
				}
			}
		}
		break;
		
		case WORLD_EVENT_TYPE.HERO_DIE:
		{
			ZALRANEXPlayerType eType = bEnemy ? GameWorld.Get().GetEnemyUserType() : GameWorld.Get().eUserPlayerType;
			
			Entity ett = param1 as Entity;
			
			if (ett.ePlayerType == eType)
			{
                // Skill
				if ( skillIconManager != null)
				{
					skillIconManager.gameObject.SetActive(false);
				}

                // Hero
                if ( heroIconManager != null)
                {
                    heroIconManager.gameObject.SetActive(true);
                }

			}
		}
		break;
        }
    }

}
