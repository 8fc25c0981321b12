/*
 * Shows one side's user name and holds that side's core object manager. bLeftSide picks the side.
 * The left shows the local user and keeps the manager whose player type matches the user. The
 * right shows the enemy and keeps any other manager.
 */
using UnityEngine;

public class UIInGameMainObjectHPManager : MonoBehaviour
{
    public bool	                bLeftSide;

    private UILabel              labelUserName;

	private GameCoreObjectManager m_CoreObjectData = null;

	void Awake()
	{
        m_CoreObjectData = null;

		// Start writes the nickname here, so this child path must exist.
		labelUserName = UnityUtil.FindChildComponent<UILabel>(gameObject, "Sprite_Name_Bg/Label_Name");

		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_COREOBJECT_MANAGER_INIT,         new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
	}

	void Start()
	{
		if ( bLeftSide == false )
		{
			SetData( GameWorld.Get().m_WorldData.GetEnemyNickName() );
		}
		else
		{
			SetData( GameWorld.Get().m_WorldData.GetUserNickName() );
		}
	}
	
    public void SetData( string UserName )
    {
        labelUserName.text = UserName;
    }


	public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch( eEventType )
		{
		case WORLD_EVENT_TYPE.GAME_COREOBJECT_MANAGER_INIT:
				{
				GameCoreObjectManager ett = (GameCoreObjectManager)param1;

				if (ett.ePlayerType == GameWorld.Get().eUserPlayerType && bLeftSide == true)
				{

					m_CoreObjectData = ett;
				}
				else if (ett.ePlayerType != GameWorld.Get().eUserPlayerType && bLeftSide == false)
				{
					m_CoreObjectData = ett;
				}
				
			}
			break;
		}
	}
}//class UIInGameMainObjectHPManager : MonoBehaviour
