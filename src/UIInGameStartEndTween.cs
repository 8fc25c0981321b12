/*
 * Moves an in-game UI element with its TweenPosition. Awake disables the tween, snaps the element
 * to the tween's from position and subscribes to game events. The element slides forward when the
 * game enters PREPARE and back when a PvP match ends: after 3 s on a timeout, otherwise at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class UIInGameStartEndTween : MonoBehaviour
{
	private TweenPosition m_tweenPosition;

	void Awake()
	{
		m_tweenPosition = transform.GetComponent( typeof( TweenPosition ) ) as TweenPosition;
		m_tweenPosition.enabled = false;
		transform.position = m_tweenPosition.from;
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener );
        GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_PVP_OVER, WorldEventListener );
    }

    public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
    {
        // A destroyed Unity component compares equal to null, so events that arrive after
        // destruction are ignored.
        if( this == null )
            return;
        switch( eEventType )
        {
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                GameManager.GameState eCur = ( GameManager.GameState )param1;
                switch( eCur )
                {
                    case GameManager.GameState.PREPARE: // 게임중일때 불러줌
                        m_tweenPosition.ResetToBeginning();
                        m_tweenPosition.PlayForward();
                        break;
                }
                break;
            case WORLD_EVENT_TYPE.GAME_PVP_OVER:
                // The end type is carried in param2; param1 is not read for this event.
                GameManager.GameEndTypePVP eEndType = ( GameManager.GameEndTypePVP )param2;
                if( eEndType == GameManager.GameEndTypePVP.TIME_OUT )
                {
                    StartCoroutine( HideUi( 3.0f ) );
                }
                else
                {
                    // Play(false) runs the tween in reverse, back toward its from position.
                    m_tweenPosition.Play( false );
                }
                break;
        }
    }

    private IEnumerator HideUi( float fDelayTime )
    {
        yield return new WaitForSeconds( fDelayTime );
        m_tweenPosition.Play( false );
    }
}
