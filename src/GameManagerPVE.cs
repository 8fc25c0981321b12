/*
 * Drives the state machine for player-versus-environment matches. It starts in UNIT_INIT_DEPLOY
 * and moves to PLAY once the single-player mission step has started in normal mode.
 * GAME_STATE_SWITCH events can force any state; the other three registered events currently take
 * no action.
 */
using UnityEngine;

public class GameManagerPVE : GameManager {

	public GameManagerPVE()
	{
        // Listeners are registered in the constructor rather than in Start, so they are live as
        // soon as the object exists.
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, WorldEventListener);
    }

	public override void Start(GameWorldData data)
	{
		base.Start(data);
		
		// Set before ChangeGameState, because that method compares the requested state with
		// m_ePreGameState.
		m_ePreGameState = GameState.NONE;

		ChangeGameState(GameState.UNIT_INIT_DEPLOY);
	}

	public override void DestroyManager()
	{
		base.DestroyManager();
	}

	protected override void ChangeStateCallBack(GameState eCurState, GameState ePreState)
	{
		switch (eCurState)
		{
		case GameState.UNIT_INIT_DEPLOY:
			{
				break;
			}
		case GameState.PLAY:
			{
				Debug.Log ("GamePlayStart");
				break;
			}
		case GameState.GAMEOVER:
			{
				break;
			}
        case GameState.PVE_PAUSE:
            {
                break;
            }
        }
    }

    protected override void UpdateGameState(GameState eCurState)
    {
        switch (m_eGameState)
        {
        case GameState.UNIT_INIT_DEPLOY:
            {
                    // All four conditions must be true on the same tick. Until then the match
                    // stays in deploy, and this check repeats every tick.
                    if (GameWorld.Get().m_WorldData.m_eMultiType == SSGMultiType.SINGLE)
                        if (GameWorld.Get().GetPveInfo().MISSION)
                            if(GameWorld.Get().GetPveInfo().STEPSTART)
                                if(GameWorld.Get().m_eGameMode == PVE_MODE.NORMAL)
                                    ChangeGameState(GameState.PLAY);

                    break;
            }
        case GameState.PLAY:
            {
                break;
            }
        case GameState.GAMEOVER:
            {
                break;
            }
        case GameState.PVE_PAUSE:
            {                
                    break;
            }
        }
    }

    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
        case WORLD_EVENT_TYPE.HERO_DIE:
            {
                break;
            }
        case WORLD_EVENT_TYPE.HERO_CREATE:
            {
                break;
            }
        case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
            {
                break;
            }
        case WORLD_EVENT_TYPE.GAME_STATE_SWITCH:
            {
                // param1 must be boxed as a GameState; any other type throws InvalidCastException.
                GameState eState = (GameState)param1;
                ChangeGameState(eState);
                break;
            }
        }
    }

}
