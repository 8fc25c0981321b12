/*
 * Replays a star's alpha and scale tweens from the start, activating the alpha tween's object
 * first, and shows or hides the particle object according to bPlayEffect.
 */
using UnityEngine;

public class UIInGameTodayBonusStar : MonoBehaviour
{
    public TweenAlpha   tweenAlpha;
    public TweenScale   tweenScale;
    public GameObject   objParticle;

    public void PlayEffect( bool bPlayEffect )
    {
        tweenAlpha.gameObject.SetActive( true );
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenScale.PlayForward();

        if( bPlayEffect )
        {
            objParticle.SetActive( true );
        }
        else
        {
            objParticle.SetActive( false );
        }
    }
}
