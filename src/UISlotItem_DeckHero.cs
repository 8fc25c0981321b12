/*
 * A deck slot that shows one hero, filled either from the player's own received hero data
 * (SetData) or from the hero and model tables for another player's ranking deck (SetData_Ranking).
 * Which controls appear depends on the visible panel. The put button shows over deck edit, AI deck
 * edit and explore, and the enchant pips show only over the PVP ranking info panel. Taps and long
 * presses go to whichever panel is visible. The isMine flag chosen by the setter decides whether
 * the ranking panel gets the held hero record or the code plus equip list.
 */
using System.Collections.Generic;

using UnityEngine;


public class UISlotItem_DeckHero : MonoBehaviour
{
	public GameObject m_Object_Empty;
	public GameObject m_Object_Used;
	public GameObject m_Object_Button;

	public UISprite m_Sprite_Hero;
	public UISprite m_Sprite_Class;
	public UILabel m_Label_Cost;
	public GameObject m_Group_Limit;
	public GameObject[] m_Object_Limit;

	public GameObject m_Object_Fix;

	public UIButtonScale m_ButtonScale;

	/// <summary>
	/// Own hero record found by SetData, null for an empty slot. After the hero is handed to a deck
	/// or explore panel it is cleared, and from then on those panels' put and info branches do
	/// nothing until SetData runs again.
	/// </summary>
	private RecvHeroInfo m_HeroData;

	/// <summary>
	/// Long-press state: OnButton_Press starts the timer, Update advances it each frame, and either
	/// a release or a fired long press clears the flag.
	/// </summary>
	private bool isPressed;
	private float timer;

	/// <summary>
	/// Set by both setters. When isMine is false, m_HeroCode and m_EquipList are what the ranking
	/// panel receives. SetData always sets isMine to true and drops any equip list.
	/// </summary>
	private long m_HeroCode;
	private List<long> m_EquipList;
	private bool isMine;

	/// <summary>
	/// isButton only toggles the scale-on-press effect, and only when one is assigned. A code with
	/// no received hero shows the empty state and returns before any sprite or label is touched.
	/// </summary>
	public void SetData( long heroCode, bool isButton = true )
	{
		if ( m_ButtonScale != null )
		{
			if ( isButton == false )
			{
				m_ButtonScale.enabled = false;
			}
			else
			{
				m_ButtonScale.enabled = true;
			}
		}

		m_HeroCode = heroCode;
		m_EquipList = null;
		isMine = true;

		m_HeroData = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo( heroCode );

		if ( m_HeroData == null )
		{
			m_Object_Empty.SetActive( true );
			m_Object_Used.SetActive( false );
			m_Object_Button.SetActive( false );

			m_Object_Fix.SetActive( false );

			return;
		}


		// The put button is shown over exactly the three panels that accept a hero in
		// OnButton_SlotPutHero.
		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true ||
			 UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true ||
			 UI.IsVisiblePanel<UIPanel_Explore>() == true )
		{
			m_Object_Button.SetActive( true );
		}
		else
		{
			m_Object_Button.SetActive( false );
		}


		if ( UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			// The fix marker mirrors the AI deck panel's reset state and is set inside the panel
			// callback. Over any other panel it is hidden.
			UI.GetPanel<UIPanel_DeckMode_AI>(delegate (UIPanel_DeckMode_AI panel)
			{
				if ( panel != null && panel.GetReseted() == true )
				{
					m_Object_Fix.SetActive( true );
				}
				else
				{
					m_Object_Fix.SetActive( false );
				}
			});
		}
		else
		{
			m_Object_Fix.SetActive( false );
		}

		m_Object_Empty.SetActive( false );
		m_Object_Used.SetActive( true );

		m_Sprite_Hero.spriteName = string.Format( "Square_{0}", m_HeroData.GetData_ModelCodeName() );

		m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName( m_HeroData.GetData_Type(), false );
		// The cost label shows the hero's enchant value.
		m_Label_Cost.text = m_HeroData.GetData_Enchant().ToString();

		if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
		{
			m_Group_Limit.SetActive( true );
			// Pip i is lit when enchant is greater than i, so enchant 3 lights pips 0 to 2 and
			// turns the rest off. m_Object_Limit needs at least MaxEnchantLevel entries.
			for ( int i = 0; i < CommonDefine.Hero.MaxEnchantLevel(); i++ )
			{
				if ( m_HeroData.GetData_Enchant() > i )
				{
					m_Object_Limit[ i ].SetActive( true );
				}
				else
				{
					m_Object_Limit[ i ].SetActive( false );
				}
			}
		}
		else
		{
			m_Group_Limit.SetActive( false );
		}
	}
	/// <summary>
	/// Fills the slot from the tables for a hero the player does not own, so m_HeroData is not set
	/// here and isMine is false. If the hero code is not in the table, only the visibility flags
	/// change. If the model is missing, the hero sprite keeps its previous name.
	/// </summary>
	public void SetData_Ranking( long heroCode, List<long> eqList = null )
	{
		m_Object_Button.SetActive( false );
		m_Object_Empty.SetActive( false );
		m_Object_Used.SetActive( true );
		m_Object_Fix.SetActive( false );

		m_HeroCode = heroCode;
		m_EquipList = eqList;
		isMine = false;

		heroInfo info = null;

		if ( TableManager.Get().m_HeroInfoTable.GetData( heroCode, out info ) == true )
		{
			m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName( info.type, false );
			m_Label_Cost.text = info.enhanced.ToString();

			modelInfo modelData;

			if ( TableManager.Get().m_ModelInfoTable.GetData( info.modelCode, out modelData ) == true )
			{
				m_Sprite_Hero.spriteName = string.Format( "Square_{0}", modelData.modelCodeName );
			}

			if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
			{
				m_Group_Limit.SetActive( true );
				for ( int i = 0; i < CommonDefine.Hero.MaxEnchantLevel(); i++ )
				{
					if ( info.enhanced > i )
					{
						m_Object_Limit[ i ].SetActive( true );
					}
					else
					{
						m_Object_Limit[ i ].SetActive( false );
					}
				}
			}
			else
			{
				m_Group_Limit.SetActive( false );
			}
		}
	}



	/// <summary>
	/// While PVP matching is visible the tap only shows a message box. Otherwise the first visible
	/// panel, checked in the order deck, AI deck, explore, ranking info, takes the hero.
	/// </summary>
	public void OnButton_SlotPutHero()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );


		if ( UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true )
		{
			UI.OpenMessageBox( 10000, 20098, true );
			return;
		}


		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.GetPanel<UIPanel_DeckMode>( delegate ( UIPanel_DeckMode panel )
				{
					if ( panel != null )
					{
						panel.SetDeckEdit_SlotPut_Hero( m_HeroData );
					}
				});

				// Deck and explore drop the held hero right after asking the panel. The AI deck
				// drops it only when SetDeckEdit_SlotPut_Hero returns true.
				m_HeroData = null;
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.GetPanel<UIPanel_DeckMode_AI>( delegate ( UIPanel_DeckMode_AI panel )
				{
					if ( panel != null )
					{
						if ( panel.SetDeckEdit_SlotPut_Hero( m_HeroData ) == true )
						{
							m_HeroData = null;
						}
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_Explore>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.GetPanel<UIPanel_Explore>( delegate ( UIPanel_Explore panel )
				{
					if ( panel != null )
					{
						panel.SetDeckEdit_SlotPut_Hero( m_HeroData );
					}
				});

				m_HeroData = null;
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
		{
			// m_HeroData is not cleared on this path, so repeated taps keep sending the same hero.
			if ( isMine == true )
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetHeroInfo( m_HeroData );
			}
			else
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetHeroInfo( m_HeroCode, m_EquipList );
			}
		}
	}
	/// <summary>
	/// Opens the tooltip for own heroes over deck, AI deck or explore; explore passes false as the
	/// last flag where the deck panels pass true. The ranking branch matches the one in
	/// OnButton_SlotPutHero.
	/// </summary>
	public void OnButton_HeroInfo()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );


		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip>( true, delegate ( UIPanel_Tooltip uiPanel )
				{
					if ( uiPanel != null )
					{
						uiPanel.SetHeroInfo( m_HeroData, false, true );
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip>(true, delegate (UIPanel_Tooltip uiPanel)
				{
					if (uiPanel != null)
					{
						uiPanel.SetHeroInfo(m_HeroData, false, true);
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_Explore>() == true )
		{
			if ( m_HeroData != null )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip>( true, delegate ( UIPanel_Tooltip uiPanel )
				{
					if ( uiPanel != null )
					{
						uiPanel.SetHeroInfo( m_HeroData, false, false );
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
		{
			if ( isMine == true )
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetHeroInfo( m_HeroData );
			}
			else
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetHeroInfo( m_HeroCode, m_EquipList );
			}
		}
	}


	public void OnButton_Press()
	{
		isPressed = true;
		timer = 0.0f;
	}
	public void OnButton_Release()
	{
		isPressed = false;
	}

	/// <summary>
	/// Fires at most once per press because the flag is cleared before OnButton_HeroInfo runs. For
	/// example, with a 0.5 s threshold a 0.6 s hold opens info once, and later frames do nothing
	/// until the next press.
	/// </summary>
	public void Update()
	{
		if ( isPressed == true )
		{
			timer += Time.deltaTime;

			if ( timer > CommonDefine.UI.Button_Press_Time )
			{
				isPressed = false;
				OnButton_HeroInfo();
			}
		}
	}
}
