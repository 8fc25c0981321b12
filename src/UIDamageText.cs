/*
 * Shows a pooled floating number for damage or healing at a world point and drifts it upward.
 * Awake caches the position, alpha and scale tweens. It hooks the position tween's finish to
 * ReturnResource, which hands the object back to the pool of the current game mode. SetData must
 * run on each reuse to set the text and placement and to restart all three tweens.
 */
using UnityEngine;

public class UIDamageText : InGameResourceFactoryItem 
{
	private static string strAddBG = "AddBG";
	private UILabel labelDamage = null;
	private UITweener[]  objTweens = null;
	private TweenPosition tweenPos = null;
	
	private GameObject		objAddBG = null;
	
	[Range( 0, 40 )]
	public         int dmgHeight = 18;
	
	// Use this for initialization
	void Awake ()
	{
		objTweens = new UITweener[3];
		objTweens[0]			= GetComponent( typeof( TweenPosition ) ) as TweenPosition;
		objTweens[1]			= GetComponent( typeof( TweenAlpha 	  ) ) as TweenAlpha;
		objTweens[2]			= GetComponent( typeof( TweenScale    ) ) as TweenScale;
		tweenPos 				= objTweens[0] as TweenPosition;
		
		labelDamage 			= GetComponent( typeof( UILabel 	  ) ) as UILabel;
		
		objAddBG = UnityUtil.FindChildGameObject( gameObject , strAddBG );
		// Only the position tween signals completion, so its duration decides when the number goes
		// back to the pool.
		objTweens[0].onFinished.Add( new EventDelegate( TweenEndHandler ) );
  	}
	
	public void SetData ( Vector3 startPos, int nDamage,int nDepth, bool bPlus, bool bAddtional, bool bHero )
	{
		if( bPlus )
		{
			labelDamage.text = "+" + nDamage.ToString();
		}
		else
		{
			labelDamage.text = nDamage.ToString();
		}
		
		int nAddY = 0;
		int nAddX = 0;
		
		// Offsets add up: an additional hit that is also a hero hit ends 45 right and 5 up (-10 +
		// 15).
		if( bAddtional ) 
		{
			nAddY = -10;
			nAddX = 45;
			if( objAddBG != null )
				objAddBG.SetActive( true );
		}
		else 
		{
			if( objAddBG != null )
				objAddBG.SetActive( false );
		}
		
		if( bHero )
		{
			nAddY += 15;
		}
		
		labelDamage.depth = nDepth;

		// The object is placed in world space first and then shifted in local space, so the
		// offsets and dmgHeight are in the UI's local units.
		gameObject.transform.position = UnityUtil.GetWorldToUIPosition( startPos ); 

		Vector3 origin = gameObject.transform.localPosition;

		origin.y += nAddY;
		origin.x += nAddX;

		gameObject.transform.localPosition = origin;
		
		tweenPos.from = origin;
		
		Vector3 newOrigin = origin;
		
		newOrigin.y += dmgHeight;
		
		tweenPos.to = newOrigin;
		
		// Resetting and re-enabling every tween makes a pooled instance replay from the start
		// instead of from where it last stopped.
		for( int i = 0; i < 3; ++i)
		{
			objTweens[i].ResetToBeginning();
			objTweens[i].enabled = true;
		}
	}


	public void TweenEndHandler()
	{
		ReturnResource();
	}
	
	public override void ReturnResource()
	{
		// In any other game mode neither branch runs and the object is handed to no pool.
		if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
		{
			UIInGame.Get().UIResourceManager.ReturnToPoolGameObject( this );
		}

		if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVE)
		{
			PVEUIManager.Get().UIResourceManager.ReturnToPoolGameObject( this );
		}
	}
}
