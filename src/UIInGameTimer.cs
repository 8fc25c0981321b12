/*
 * Each frame, writes the timer label from the GameWorld state. During unit deploy it counts down a
 * fixed 15000 ms in whole seconds. During PREPARE and PLAY it shows the remaining match time as
 * mm:ss, drops to plain seconds at 10 s and below, and starts a color tween once under 10 s. When
 * the time reaches zero the object deactivates itself.
 */
using UnityEngine;
using System.Text;

public class UIInGameTimer : MonoBehaviour
{
    public UILabel  labelTimer;

    private TweenColor tweenColor;
    private bool       bTween;
    private StringBuilder   sb;
    void Start()
    {
        tweenColor  = GetComponent( typeof( TweenColor ) ) as TweenColor;
    }

    void Update()
    {
        if( GameWorld.Get( ) != null )
        {
            sb = new StringBuilder();
            if( GameWorld.Get().GetCurrentGameState() == GameManager.GameState.PVP_UNIT_DEPLOY )
            {
                

                // Integer division truncates toward zero: 3200 ms elapsed gives 11800/1000 = 11.
                int Sec = (15000 - GameWorld.Get().GetGameStateProcessTime())/1000;
                sb.AppendFormat("배치시간\n{0:D2}", Sec);
                labelTimer.text = sb.ToString();
            }
            else if(GameWorld.Get().GetCurrentGameState() == GameManager.GameState.PLAY || GameWorld.Get().GetCurrentGameState() == GameManager.GameState.PREPARE )
            {
                int Miliseconds   = GameWorld.Get().GetGameManager().GetInGameTime() - GameWorld.Get().GetGamePlayProcessTime();

                if( Miliseconds > 0 )
                {
                    if (Miliseconds > 10000)
                    {
                        // For example, 75000 ms gives 01:15.
                        sb.AppendFormat("{0:D2}:{1:D2}", Miliseconds / 60000, (Miliseconds % 60000) / 1000);
                    }
                    else
                    {
                        // Only argument 1 is used, so 9500 ms shows "9"; exactly 10000 ms also
                        // lands here and shows "10".
                        sb.AppendFormat("{1:D1}", Miliseconds / 60000, (Miliseconds % 60000) / 1000);
                    }


                    // bTween makes the color tween start only once.
                    if( !bTween && Miliseconds < 10000 )
                    {
                        tweenColor.PlayForward();
                        bTween = true;
                    }

                    labelTimer.text = sb.ToString();
                }
                else
                {
                    // Deactivating the object stops Update, so the timer stays hidden until
                    // something re-enables it.
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
