/*
 * Builds a frame from five sprites: four surround a rectangular opening and the fifth fills it.
 * Each Set method passes fixed coordinates for one screen section to SetSize. SetSize sizes and
 * places all five sprites from those values.
 */
using UnityEngine;

public class ResizeBackground : MonoBehaviour 
{
	public UISprite m_Sprite_Left;
	public UISprite m_Sprite_Right;
	public UISprite m_Sprite_Top;
	public UISprite m_Sprite_Bottom;
	public UISprite m_Sprite_Center;

	public void SetHero()
	{
		SetSize(new Vector2(-280, 300), 650, 150);
	}

	public void SetUnit()
	{
		SetSize(new Vector2(-280, -150), 650, 300);
	}
	
	public void SetCrest()
	{
		SetSize(new Vector2(-280, -550), 650, 150);
	}

	public void SetHeroEquip()
	{
		SetSize(new Vector2(0, 50), 100, 450);
	}

	public void SetEquipLevelUP()
	{
		SetSize(new Vector2(-280, 220), 300, 220);
	}

	public void SetEquipDivision()
	{
		SetSize(new Vector2(-280, 40), 680, 300);
	}

	public void SetList()
	{
		SetSize(new Vector2(350, 70), 550, 420);
	}

	/// <summary>
	/// The opening is sizeX by sizeY, centred at (pos.x, pos.y/2). For even sizes, the left,
	/// opening and right widths always add to 1280, and the top, opening and bottom heights add to
	/// 730. For SetHero the halves are 325 and 75, which gives left 35, right 595, top 145 and
	/// bottom 435, with the opening centred at (-280, 150).
	/// </summary>
	public void SetSize(Vector2 pos, int sizeX, int sizeY)
	{
		int HalfposX = sizeX/2;
		int HalfposY = sizeY/2;

		m_Sprite_Left.width = 640 + (int)pos.x - (HalfposX);
		m_Sprite_Left.height = sizeY;

		m_Sprite_Right.width = 640 + (int)pos.x * (-1) - (HalfposX);
		m_Sprite_Right.height = sizeY;

		m_Sprite_Top.width = 1280;
		m_Sprite_Top.height = 370 + (int)(pos.y*(-0.5)) - (HalfposY);
		
		m_Sprite_Bottom.width = 1280;
		m_Sprite_Bottom.height = 360 + (int)(pos.y*(0.5)) - (HalfposY);

		m_Sprite_Left.transform.localPosition = new Vector3(pos.x + (HalfposX*(-1)), (int)(pos.y*0.5), 0);
		m_Sprite_Right.transform.localPosition = new Vector3(pos.x + (HalfposX), (int)(pos.y*0.5), 0);
		
		m_Sprite_Top.transform.localPosition = new Vector3(0, (int)(pos.y*0.5) + HalfposY, 0);
		m_Sprite_Bottom.transform.localPosition = new Vector3(0, (int)(pos.y*0.5) + (HalfposY*(-1)), 0);
		
		m_Sprite_Center.transform.localPosition = new Vector3(pos.x, pos.y / 2, 0);
		m_Sprite_Center.width = sizeX;
		m_Sprite_Center.height = sizeY;
	}
}
