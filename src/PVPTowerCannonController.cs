/*
 * Slides the tower cannon into place when the game enters its PREPARE state and back out when
 * sudden death starts, driven by two world events it subscribes to in Start.
 */
using UnityEngine;

public class PVPTowerCannonController : MonoBehaviour
{
    public TweenPosition tweenCannon;

    void Start()
    {
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER, WorldEventListener);
    }

    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                {
                    // For this event param1 must carry a GameManager.GameState, or the cast
                    // throws; states other than PREPARE leave the cannon alone.
                    GameManager.GameState eGameState = (GameManager.GameState)param1;
                    if (eGameState == GameManager.GameState.PREPARE)
                    {
                        tweenCannon.from = new Vector3(0, 0, -2.6f);
                        tweenCannon.to = new Vector3(0, 0, 0);
                        // Resetting first restarts the tween from z -2.6 even if it played before,
                        // so the cannon covers the full 2.6 units each time.
                        tweenCannon.ResetToBeginning();
                        tweenCannon.PlayForward();
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER:
                {
                    // Reverses the PREPARE move, sending the cannon from 0 back to z -2.6.
                    tweenCannon.from = new Vector3(0, 0, 0);
                    tweenCannon.to = new Vector3(0, 0, -2.6f);
                    tweenCannon.ResetToBeginning();
                    tweenCannon.PlayForward();
                }
                break;
        }
    }
}
