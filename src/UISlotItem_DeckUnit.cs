/*
 * A deck slot for one unit and its count, filled either from the player's received unit data
 * (SetData) or from the unit and model tables for a ranking deck (SetData_Ranking). In deck edit
 * and AI deck edit the put button shows and the level label hides; elsewhere the level is shown.
 * Taps and a long press go to whichever panel is visible, passing the held unit record when there
 * is one and the unit code otherwise. GetUnitCost lets a caller add up a deck built from own data.
 */
using System;

using UnityEngine;


public class UISlotItem_DeckUnit : MonoBehaviour
{
	/// <summary>
	/// Position of this slot in the deck, passed back to the deck panels along with the unit.
	/// </summary>
	private int m_Slot_Index;

	public GameObject m_Object_Empty;
	public GameObject m_Object_Used;
	public GameObject m_Object_Button;

	public UISprite m_Sprite_Unit;
	public UISprite m_Sprite_Class;
	public UILabel m_Label_Cost;
	public UILabel m_Label_Count;
	public UILabel m_Label_Level;

	/// <summary>
	/// Own unit record, null for an empty slot or after SetData_Ranking. The handlers test it to
	/// choose between passing the record and passing m_UnitCode.
	/// </summary>
	private RecvUnitInfo m_UnitData;

	private bool isPressed;
	private float timer;

	private long m_UnitCode;



	/// <summary>
	/// A code with no received unit shows the empty state and returns early, leaving labels and
	/// sprites as they were.
	/// </summary>
	public void SetData( int index, long unitCode, int unitCount )
	{
		m_UnitCode = unitCode;
		m_Slot_Index = index;

		m_UnitData = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo( unitCode );

		if ( m_UnitData == null )
		{
			m_Object_Empty.SetActive( true );
			m_Object_Used.SetActive( false );
			m_Object_Button.SetActive( false );

			return;
		}

		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true ||
			 UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			m_Object_Button.SetActive( true );
			m_Label_Level.gameObject.SetActive( false );
		}
		else
		{
			m_Object_Button.SetActive( false );
			m_Label_Level.gameObject.SetActive( true );
			m_Label_Level.text = string.Format( "Lv.{0}", m_UnitData.GetData_Level() );
		}

		m_Object_Empty.SetActive( false );
		m_Object_Used.SetActive( true );

		m_Sprite_Unit.spriteName = m_UnitData.GetData_ModelCodeName();
		
		m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName( m_UnitData.GetData_Type(), false );
		m_Label_Cost.text = m_UnitData.GetData_Cost().ToString();

		// The count turns gold only when it equals GetDeckUnitMaxCount, for example x3 against a
		// maximum of 3. Any other count is white.
		if ( unitCount.Equals( CommonDefine.CommonInfo.GetDeckUnitMaxCount() ) == true )
		{
			m_Label_Count.text = string.Format( "[FFC600FF]x{0}", unitCount );
		}
		else
		{
			m_Label_Count.text = string.Format( "[FFFFFFFF]x{0}", unitCount );
		}
	}
	/// <summary>
	/// Returns the unit's table cost so the caller can total a ranking deck, or 0 when the code is
	/// not in the table. m_UnitData is cleared here, so the tap handlers for this slot work from
	/// m_UnitCode.
	/// </summary>
	public int SetData_Ranking( int index, long unitCode, int unitCount )
	{
		m_UnitCode = unitCode;
		m_Slot_Index = index;
		m_UnitData = null;

		m_Object_Button.SetActive( false );
		m_Object_Empty.SetActive( false );
		m_Object_Used.SetActive( true );

		unitInfo info = null;

		if ( TableManager.Get().m_UnitInfoTable.GetData( unitCode, out info ) == true )
		{
			m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName( info.type, false );
			m_Label_Cost.text = info.cost.ToString();

			modelInfo modelData;

			if ( TableManager.Get().m_ModelInfoTable.GetData( info.modelCode, out modelData ) == true )
			{
				m_Sprite_Unit.spriteName = modelData.modelCodeName;
			}

			if ( unitCount.Equals( CommonDefine.CommonInfo.GetDeckUnitMaxCount() ) == true )
			{
				m_Label_Count.text = string.Format( "[FFC600FF]x{0}", unitCount );
			}
			else
			{
				m_Label_Count.text = string.Format( "[FFFFFFFF]x{0}", unitCount );
			}


			m_Label_Level.gameObject.SetActive( true );
			// In a ranking slot the level label always shows and reads the table's upgraded value.
			m_Label_Level.text = string.Format( "Lv.{0}", info.upgraded );

			return info.cost;
		}

		return 0;
	}

	/// <summary>
	/// Reads cost from own data only, so an empty or ranking slot returns 0. Ranking totals come
	/// from SetData_Ranking's return value instead.
	/// </summary>
	public int GetUnitCost()
	{
		if ( m_UnitData == null )
		{
			return 0;
		}

		return m_UnitData.GetData_Cost();
	}



	/// <summary>
	/// Shows a message box and stops while PVP matching is visible. For a ranking slot the panel
	/// gets the code with false, while OnButton_UnitInfo passes true.
	/// </summary>
	public void OnButton_SlotPutUnit()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );


		if ( UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true )
		{
			UI.OpenMessageBox( 10000, 20098, true );
			return;
		}


		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.GetPanel<UIPanel_DeckMode>( delegate ( UIPanel_DeckMode panel )
				{
					if ( panel != null )
					{
						panel.SetDeckEdit_SlotPut_Unit( m_Slot_Index, m_UnitData );
					}
				});
			}
		}

		if ( UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.GetPanel<UIPanel_DeckMode_AI>( delegate ( UIPanel_DeckMode_AI panel )
				{
					if ( panel != null )
					{
						panel.SetDeckEdit_SlotPut_Unit( m_Slot_Index, m_UnitData );
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetUnitInfo( m_UnitData );
			}
			else
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetUnitInfo( m_UnitCode, false );
			}
		}
	}
	/// <summary>
	/// Shows the tooltip only for own units over either deck panel; the ranking branch otherwise
	/// mirrors the tap handler.
	/// </summary>
	public void OnButton_UnitInfo()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );


		if ( UI.IsVisiblePanel<UIPanel_DeckMode>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip>( true, delegate ( UIPanel_Tooltip uiPanel )
				{
					if ( uiPanel != null )
					{
						uiPanel.SetUnitInfo( m_UnitData, true, true );
					}
				});
			}
		}
		if ( UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip>( true, delegate ( UIPanel_Tooltip uiPanel )
				{
					if ( uiPanel != null )
					{
						uiPanel.SetUnitInfo( m_UnitData, true, true );
					}
				});
			}
		}
		else if ( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() == true )
		{
			if ( m_UnitData != null )
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetUnitInfo( m_UnitData );
			}
			else
			{
				UI.GetPanel<UIPanel_PVPRanking_Info>().SetUnitInfo( m_UnitCode, true );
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
	/// Same long-press timing as the hero slot: the flag clears before OnButton_UnitInfo runs, so
	/// one hold opens the info once.
	/// </summary>
	public void Update()
	{
		if ( isPressed == true )
		{
			timer += Time.deltaTime;

			if ( timer > CommonDefine.UI.Button_Press_Time )
			{
				isPressed = false;
				OnButton_UnitInfo();
			}
		}
	}
}
