/*
 * Shows unitCard while the local player's mana is full and hides it otherwise, checking every
 * frame. The mana system comes from the GAME_MANA_SYSTEM_MAX_MANA event, and Update does nothing
 * until that event has arrived. The listener is removed in OnDestroy.
 */
using UnityEngine;

public class UIInGameUnitCardMask : MonoBehaviour
{
    public GameObject unitCard;

    private GameManaSystem manaSystem = null;
    void Awake()
    {
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_MAX_MANA, WorldEventListener );
    }

    public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
    {
        switch( eEventType )
        {
            case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_MAX_MANA:
                // Each event overwrites the stored system, so the most recent sender wins.
                manaSystem = ( GameManaSystem )param1;
                break;
        }
    }

    void Update()
    {
        // If the last stored system belongs to another player, the card keeps whatever state it
        // had.
        if( manaSystem != null && manaSystem.ePlayerType == GameWorld.Get( ).eUserPlayerType )
        {
            if( manaSystem.nManaCur >= manaSystem.nManaMax )
            {
                if( unitCard != null )
                {
                    unitCard.SetActive( true );
                }
            }
            else
            {
                if(unitCard != null)
                {
                    unitCard.SetActive( false );
                }
            }
        }
    }

    void OnDestroy()
    {
        GameWorldEventManager.Get( ).RemoveListener( WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_MAX_MANA, WorldEventListener );
    }
}
