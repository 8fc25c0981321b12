/*
 * A talent node on the hero temper screen that shows points spent against the talent's depth, a
 * lock for tiers above the hero's enchant, and an optional tag sprite. SetData reads the current
 * level and enchant from the temper panel's target hero, while ResetData takes a point count
 * directly, and both finish in RefreshInfo. A click opens the info panel when the cost list has no
 * entry for the next level and the upgrade panel otherwise.
 */
using System;

using UnityEngine;



public class UISlotItem_HeroTemper : MonoBehaviour
{
	public UISprite m_Sprite_Icon;
	public UISprite m_Sprite_Frame;
	public UILabel m_Label_Point;
	public GameObject m_Object_Lock;
	public UISprite m_Sprite_Skill_Tag;
	public UISprite m_Sprite_Temper_Tag;

	private int m_Now_Point;
	/// <summary>
	/// Replaced by the talent's depth in both setters.
	/// </summary>
	private int m_Max_Point = 2;
	talentInfo m_TalentInfo;
	/// <summary>
	/// Set only in SetData, so ResetData leaves m_TalentLevel and m_HeroEnchant as the last SetData
	/// left them.
	/// </summary>
	int m_TalentLevel;
	int m_HeroEnchant;
	int m_Tier;

	public void SetData(talentInfo info, int tier)
    {
		m_TalentInfo = info;
		m_Tier = tier;
		m_TalentLevel = 0;

		UI.GetPanel<UIPanel_HeroTemper>(delegate (UIPanel_HeroTemper panel)
		{
			if (panel != null && panel.GetTargetHeroInfo() != null)
			{
				m_TalentLevel = panel.GetTargetHeroInfo().GetTalentLevel( m_TalentInfo.code );
				m_HeroEnchant = panel.GetTargetHeroInfo().GetData_Enchant();
				m_Now_Point = panel.GetTargetHeroInfo().GetTalentLevel(m_TalentInfo.code);
			}
		});


		// Points are clamped to depth here, so level 4 with depth 3 shows 3/3. ResetData does not
		// clamp.
		m_Max_Point = m_TalentInfo.depth;

		if ( m_Now_Point > m_Max_Point )
		{
			m_Now_Point = m_Max_Point;
		}

		RefreshInfo();
	}

	public void ResetData(talentInfo info, int nowPoint, int tier)
    {
		m_TalentInfo = info;
		m_Tier = tier;
		m_Now_Point = nowPoint;
		m_Max_Point = m_TalentInfo.depth;
		RefreshInfo();
	}

	public void RefreshInfo()
    {
		// Grey at zero or below, gold when full and white in between, so 0/3 is grey, 2/3 white
		// and 3/3 gold.
		if ( m_Now_Point <= 0 )
		{
			m_Label_Point.text = string.Format( "[8BAABAFF]{0}/{1}", m_Now_Point, m_Max_Point );
		}
		else if ( m_Now_Point.Equals( m_Max_Point ) == true )
		{
			m_Label_Point.text = string.Format( "[FFE349FF]{0}/{1}", m_Now_Point, m_Max_Point );
		}
		else
		{
			m_Label_Point.text = string.Format( "[FFFFFFFF]{0}/{1}", m_Now_Point, m_Max_Point );
		}



		m_Sprite_Icon.spriteName = m_TalentInfo.icon;
		m_Sprite_Icon.alpha = 1.0f;
		m_Sprite_Frame.spriteName = "Temper_Icon_Box";

		if ( m_Object_Lock != null )
		{
			// Unlocked when tier is at most the hero's enchant, so with enchant 2, tier 2 is open
			// and tier 3 is locked.
			if (m_Tier <= m_HeroEnchant)
			{
				m_Object_Lock.SetActive(false);
			}
			else
			{
				m_Object_Lock.SetActive(true);
			}
		}


		if ( m_TalentInfo.subIcon.Equals( string.Empty ) == true )
		{ 
			m_Sprite_Temper_Tag.gameObject.SetActive( false );
			m_Sprite_Skill_Tag.gameObject.SetActive( false );
		}
		else
		{
			// The text before the first underscore picks the tag: the prefix Temper uses the
			// temper tag, and any other prefix uses the skill tag.
			string[] arry = m_TalentInfo.subIcon.Split( '_' );

			if ( arry[ 0 ].Equals( "Temper" ) == true )
			{
				m_Sprite_Temper_Tag.gameObject.SetActive( true );
				m_Sprite_Skill_Tag.gameObject.SetActive( false );

				m_Sprite_Temper_Tag.spriteName = m_TalentInfo.subIcon;
				m_Sprite_Temper_Tag.MakePixelPerfect();
			}
			else
			{
				m_Sprite_Temper_Tag.gameObject.SetActive( false );
				m_Sprite_Skill_Tag.gameObject.SetActive( true );

				m_Sprite_Skill_Tag.spriteName = m_TalentInfo.subIcon;
				m_Sprite_Skill_Tag.MakePixelPerfect();
			}
		}

		// A full node gets the full frame, while an empty one keeps the normal frame with its icon
		// dimmed to half alpha.
		if ( m_Now_Point.Equals( m_Max_Point ) == true )
		{
			m_Sprite_Frame.spriteName = "Temper_Icon_Full_Box";
		}
		else if ( m_Now_Point.Equals( 0 ) )
		{
			m_Sprite_Icon.alpha = 0.5f;
		}
	}

	public void OnButton_Click()
    {
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );

		if ( m_TalentInfo != null )
        {
			// Once the level reaches the number of cost entries there is no next step, so the info
			// panel opens; for example, 3 costs at level 3.
			if (m_TalentInfo.cost.Count <= m_TalentLevel)
			{
				UI.SetVisiblePanel<UIPanel_HeroTemper_Info>(true, delegate (UIPanel_HeroTemper_Info uiPanel)
				{
					if (uiPanel != null)
					{
						uiPanel.SetData(m_TalentInfo, m_Tier);
					}
				});
			}
            else
            {
				UI.SetVisiblePanel<UIPanel_HeroTemper_Upgrade>(true, delegate (UIPanel_HeroTemper_Upgrade uiPanel)
				{
					if (uiPanel != null)
					{
						uiPanel.SetData(m_TalentInfo, m_Tier);
					}
				});
			}
        }
    }

	public void OnButton_Lock()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_TalentInfo != null)
        {
			UI.SetVisiblePanel<UIPanel_HeroTemper_Info>(true, delegate (UIPanel_HeroTemper_Info uiPanel)
			{
				if (uiPanel != null)
				{
					uiPanel.SetData(m_TalentInfo, m_Tier);
				}
			});
		}
	}



	public int GetTemperPoint()
    {
		return m_Now_Point;
    }
	public int GetTemperMaxPoint()
    {
		return m_Max_Point;
    }



}
