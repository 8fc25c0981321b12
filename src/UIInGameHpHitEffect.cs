/*
 * Flashes a hit effect on a UI element when its bound entity takes damage. SetData stores the
 * owner and registers for its events, and each DAMAGE event replays the alpha and scale tweens
 * from the start.
 */
using UnityEngine;


public class UIInGameHpHitEffect : MonoBehaviour
{
	TweenAlpha	hitEffectAlpha;

	TweenScale	hitEffectScale;


	void Awake()
	{
		// Starts hidden; the first hit activates it.
		gameObject.SetActive(false);

		hitEffectAlpha = this.GetComponent(typeof(TweenAlpha)) as TweenAlpha;
		hitEffectScale = this.GetComponent(typeof(TweenScale)) as TweenScale;
	}

	public void PlayHitEffect()
	{
		this.gameObject.SetActive(true);
		hitEffectAlpha.ResetToBeginning();
		hitEffectAlpha.PlayForward();
		hitEffectScale.ResetToBeginning();
		hitEffectScale.PlayForward();
	}

    public Entity ettOwner { get; private set; }

	public void SetData(Entity ettObject)
	{
        ettOwner = ettObject;

        ettObject.RegisterNotifyEventCallback(NotifyEvent);
	}

    void NotifyEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {
		switch( eEventName )
        {
            case Entity.ENTITY_EVENT.DAMAGE:
                    PlayHitEffect();
                break;
        }
    }

}
