/*
 * Pooled popup that plays its tweens at a screen position derived from a world point, then returns
 * itself to the pool used by the current game mode.
 */
using UnityEngine;

public class UIInGameManaPlus : InGameResourceFactoryItem
{
	public UITweener[]	Tweens;
    public UISprite spriteBG;
    public UISprite spriteFont;


    public		void	Show(Vector3 startPos, int nDepth)
	{
        spriteFont.depth = nDepth;
        spriteBG.depth = nDepth;

        // Converts the world point to UI space so the popup appears over it.
        transform.position = UnityUtil.GetWorldToUIPosition(startPos);

		for (int i = 0; i < Tweens.Length; ++i)
		{
			Tweens[i].ResetToBeginning();
			Tweens[i].PlayForward();
		}
	}
	
	public		void	TweenEndHandler()
	{
		ReturnResource();
	}


	public		override	void	ReturnResource()
	{
		// PVP and PVE keep separate UI managers, so the pool is chosen by game mode.
		if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
		{
			UIInGame.Get().UIResourceManager.ReturnToPoolGameObject(this);			
		}
		else if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVE)
		{
			PVEUIManager.Get().UIResourceManager.ReturnToPoolGameObject(this);
		}
	}
}
