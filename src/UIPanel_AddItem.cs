/*
 * Drives a panel of input forms that send add requests to the server through
 * WebPacketManager.Instance: equipment, items, a hero, a unit, amounts of exp, elixir, gold, dia,
 * stamina, honor and token, and a mission event. On enable the panel shows only the button menu.
 * Every OnButton_Open handler hides that menu and shows one form group. Every OnButton_Add or
 * OnButton_Create handler checks its fields for empty text, converts them with Convert.ToInt32,
 * sends one packet, clears fields and closes the panel; an empty field opens a message box and
 * returns before anything is sent.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIPanel_AddItem : UI_Panel
{
	/// <summary>
	/// Form containers switched by the OnButton_Open handlers with SetActive, so only the group a
	/// handler turns on is shown among those it touches.
	/// </summary>
	public GameObject	m_Group_Equip;
	public GameObject	m_Group_Item;
	public GameObject   m_Group_Hero;
	public GameObject   m_Group_Unit;

	/// <summary>
	/// Submenu shown by OnButton_OpenResource; the exp through token Open handlers hide it again
	/// while showing their single amount form.
	/// </summary>
	public GameObject   m_Group_Resource;
	/// <summary>
	/// The menu of open buttons, shown by OnEnable and hidden by every OnButton_Open handler.
	/// </summary>
	public GameObject   m_Group_Button;

	public GameObject   m_Group_Exp;
	public GameObject   m_Group_Elixir;
	public GameObject   m_Group_Gold;
	public GameObject   m_Group_Dia;
	public GameObject   m_Group_Stamina;
	public GameObject   m_Group_Honor;
	public GameObject   m_Group_Token;
	public GameObject	m_Group_AddEvent;

	#region PUBLIC_MEMBER_VARIABLE

	/// <summary>
	/// Inputs are read as text; each must hold decimal integer text within Int32 range, or
	/// Convert.ToInt32 throws a FormatException or OverflowException before the packet call,
	/// leaving the fields filled and the panel open.
	/// </summary>
	public UIInput		m_Input_EquipCode;
	public UIInput		m_Input_EquipTotalCount;
	public UIInput		m_Input_ItemCode;
	public UIInput		m_Input_ItemCount;
	public UIInput		m_Input_ItemTotalCount;
	public UIInput      m_Input_Hero;
	public UIInput      m_Input_Unit;

	public UIInput      m_Input_Exp;
	public UIInput      m_Input_Elixir;
	public UIInput      m_Input_Gold;
	public UIInput      m_Input_Dia;
	public UIInput      m_Input_Stamina;
	public UIInput      m_Input_Honor;
	public UIInput      m_Input_Token;
	public UIInput		m_Input_AddEventType;
	public UIInput		m_Input_AddEventCode;

	#endregion
	#region MONOBEHAVIOUR_PRIVATE
	/// <summary>
	/// Runs once on awake, registering this panel with UI and setting up the fade before any
	/// OnEnable reset takes place.
	/// </summary>
	protected override void OnAwake ( )
	{
		UI.AddPanel ( this );
		EnableFade ( 0.2f, 0 );
	}
	/// <summary>
	/// Runs on every activation, so reopening the panel always starts from the button menu whatever
	/// form was open when it closed.
	/// </summary>
	void OnEnable ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false);
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );

		m_Group_Resource.SetActive ( false );
		m_Group_Button.SetActive ( true );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_AddEvent.SetActive ( false );
	}
	#endregion


	#region PUBLIC_METHOD
	/// <summary>
	/// Shows the item form, which needs a code, a per-entry count and a total count.
	/// </summary>
	public void OnButton_OpenCreateItem ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( true );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );

		m_Group_Button.SetActive ( false );

		m_Group_Resource.SetActive ( false );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
	}
	
	/// <summary>
	/// Shows the equipment form, which needs a code and a total count but no per-entry count.
	/// </summary>
	public void OnButton_OpenCreateEquipItem ( )
	{
		m_Group_Equip.SetActive ( true );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );

		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
	}
	public void OnButton_OpenAddHero ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( true );
		m_Group_Unit.SetActive ( false );

		m_Group_Button.SetActive ( false );

		m_Group_Resource.SetActive ( false );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
	}
	public void OnButton_OpenAddUnit ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( true );

		m_Group_Button.SetActive ( false );

		m_Group_Resource.SetActive ( false );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
	}

	/// <summary>
	/// Unlike the other Open handlers this also turns on m_Group_AddEvent, which OnEnable hides.
	/// </summary>
	public void OnButton_OpenAddEvent ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );

		m_Group_Button.SetActive ( false );

		m_Group_Resource.SetActive ( false );

		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );

		m_Group_AddEvent.SetActive ( true );
	}


	/// <summary>
	/// Fields are checked in the order code, count, total; the first empty one stops the handler
	/// with its own message code (20042, 20043, 20044), so only one box opens per press.
	/// </summary>
	public void OnButton_CreateItem ( )
	{
		if ( m_Input_ItemCode.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}

		if ( m_Input_ItemCount.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20043, true );
			return;
		}

		if ( m_Input_ItemTotalCount.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20044, true );
			return;
		}

		int		itemcode	= System.Convert.ToInt32 ( m_Input_ItemCode.value );
		int		itemcount	= System.Convert.ToInt32 ( m_Input_ItemCount.value );
		int		totalcount	= System.Convert.ToInt32 ( m_Input_ItemTotalCount.value );

		List<int>	listItemCode		= new List<int> ( );
		List<int>	listItemCount		= new List<int> ( );

		// The same code and count are repeated totalcount times so the two lists pair by index;
		// code 1001, count 5, total 3 gives [1001, 1001, 1001] and [5, 5, 5]. A total of 0 or less
		// leaves both lists empty, and they are still sent.
		for ( int i = 0; i < totalcount; ++i )
		{
			listItemCode.Add ( itemcode );
			listItemCount.Add ( itemcount );
		}

		WebPacketManager.Instance.Send_Packet_ItemAdds ( listItemCode, listItemCount );

		// Only the code and count fields are cleared here; the total count field keeps its text
		// for the next use.
		m_Input_ItemCode.value	= string.Empty;
		m_Input_ItemCount.value	= string.Empty;

		OnButtonClose ( );
	}



	/// <summary>
	/// Uses the same message codes as the item form for a missing code (20042) and a missing total
	/// (20044).
	/// </summary>
	public void OnButton_CreateEquipItem ( )
	{
		if ( m_Input_EquipCode.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		if ( m_Input_EquipTotalCount.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20044, true );
			return;
		}
		
		int		itemcode	= System.Convert.ToInt32 ( m_Input_EquipCode.value );
		int		totalcount	= System.Convert.ToInt32 ( m_Input_EquipTotalCount.value );

        List<int>	listItemCode		= new List<int> ( );

		// Builds a list of repeated codes only; code 2001 with total 4 gives [2001, 2001, 2001,
		// 2001], and a total of 0 or less sends an empty list.
		for ( int i = 0; i < totalcount; ++i )
			listItemCode.Add ( itemcode );
		
		WebPacketManager.Instance.Send_Packet_EquipAdds ( listItemCode );

		m_Input_EquipCode.value	= string.Empty;
		m_Input_EquipTotalCount.value	= string.Empty;
		// Besides its own two fields this also clears the item form's total count field.
		m_Input_ItemTotalCount.value	= string.Empty;

		OnButtonClose ( );
	}


	public void OnButton_AddHero ( )
	{
		if ( m_Input_Hero.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}

		// The text is parsed as a 32-bit value and then widened to long for the packet, so the
		// accepted range is that of Int32.
		long	herocode	= System.Convert.ToInt32 ( m_Input_Hero.value );
		
		WebPacketManager.Instance.Send_Packet_Hero_Add ( herocode );
		
		m_Input_Hero.value	= string.Empty;

		OnButtonClose ( );
	}

	
	public void OnButton_AddUnit ( )
	{
		if ( m_Input_Unit.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}

		// Parsed the same way as the hero code: Int32 range, widened to long.
		long	unitcode	= System.Convert.ToInt32 ( m_Input_Unit.value );
		
		WebPacketManager.Instance.Send_Packet_Unit_Add ( unitcode );
		
		m_Input_Unit.value	= string.Empty;

		OnButtonClose ( );
	}



	/// <summary>
	/// Shows the resource submenu itself rather than a single amount form; the amount forms are
	/// reached through the Open handlers below.
	/// </summary>
	public void OnButton_OpenResource ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( true );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}
	
	/// <summary>
	/// Same pattern for each amount form: menu and resource submenu hidden, one amount group shown,
	/// m_Group_Token hidden unless it is the target.
	/// </summary>
	public void OnButton_OpenExp ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( true );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}
	
	public void OnButton_OpenElixir ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( true );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}

	public void OnButton_OpenGold ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( true );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}
	
	public void OnButton_OpenDia ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( true );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}
	
	public void OnButton_OpenStamina ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( true );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( false );
	}
	
	public void OnButton_OpenHonor ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( true );
		m_Group_Token.SetActive ( false );
	}

	public void OnButton_OpenToken ( )
	{
		m_Group_Equip.SetActive ( false );
		m_Group_Item.SetActive ( false );
		m_Group_Hero.SetActive ( false );
		m_Group_Unit.SetActive ( false );
		
		m_Group_Button.SetActive ( false );
		
		m_Group_Resource.SetActive ( false );
		
		m_Group_Exp.SetActive ( false );
		m_Group_Elixir.SetActive ( false );
		m_Group_Gold.SetActive ( false );
		m_Group_Dia.SetActive ( false );
		m_Group_Stamina.SetActive ( false );
		m_Group_Honor.SetActive ( false );
		m_Group_Token.SetActive ( true );
	}

	/// <summary>
	/// Only emptiness is checked, so zero or negative amounts are passed to the packet call as
	/// typed; the same holds for the elixir, gold, dia, stamina, honor and token handlers below.
	/// </summary>
	public void OnButton_AddExp ( )
	{
		if ( m_Input_Exp.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		exp	= System.Convert.ToInt32 ( m_Input_Exp.value );
		
		WebPacketManager.Instance.Send_Packet_AddExp ( exp );
		
		m_Input_Exp.value	= string.Empty;
		
		OnButtonClose ( );
	}
	
	public void OnButton_AddElixir ( )
	{
		if ( m_Input_Elixir.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		elixir	= System.Convert.ToInt32 ( m_Input_Elixir.value );
		
		WebPacketManager.Instance.Send_Packet_AddElixir ( elixir );
		
		m_Input_Elixir.value	= string.Empty;
		
		OnButtonClose ( );
	}
	
	public void OnButton_AddGold ( )
	{
		if ( m_Input_Gold.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		gold	= System.Convert.ToInt32 ( m_Input_Gold.value );
		
		WebPacketManager.Instance.Send_Packet_AddGold ( gold );
		
		m_Input_Gold.value	= string.Empty;
		
		OnButtonClose ( );
	}
	
	public void OnButton_AddDia ( )
	{
		if ( m_Input_Dia.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		dia	= System.Convert.ToInt32 ( m_Input_Dia.value );
		
		WebPacketManager.Instance.Send_Packet_AddDia ( dia );
		
		m_Input_Dia.value	= string.Empty;
		
		OnButtonClose ( );
	}
	
	public void OnButton_AddStamina ( )
	{
		if ( m_Input_Stamina.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		stamina	= System.Convert.ToInt32 ( m_Input_Stamina.value );
		
		WebPacketManager.Instance.Send_Packet_AddStamina ( stamina );
		
		m_Input_Stamina.value	= string.Empty;
		
		OnButtonClose ( );
	}
	
	public void OnButton_AddHonor ( )
	{
		if ( m_Input_Honor.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		honor	= System.Convert.ToInt32 ( m_Input_Honor.value );
		
		WebPacketManager.Instance.Send_Packet_AddHonor ( honor );
		
		m_Input_Honor.value	= string.Empty;
		
		OnButtonClose ( );
	}

	public void OnButton_AddToken ( )
	{
		if ( m_Input_Token.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		int		token	= System.Convert.ToInt32 ( m_Input_Token.value );
		
		WebPacketManager.Instance.Send_Packet_AddToken ( token );
		
		m_Input_Token.value	= string.Empty;
		
		OnButtonClose ( );
	}

	/// <summary>
	/// Both fields are required and share message code 20042; the type is sent first, then the
	/// code.
	/// </summary>
	public void OnButton_AddEvent ( )
	{
		if ( m_Input_AddEventType.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}

		if ( m_Input_AddEventCode.value.Equals ( string.Empty ) == true )
		{
			UI.OpenMessageBox ( 10000, 20042, true );
			return;
		}
		
		// Both values are parsed before the send, so a bad code leaves the type field untouched as
		// well.
		int		type	= System.Convert.ToInt32 ( m_Input_AddEventType.value );
		int		code	= System.Convert.ToInt32 ( m_Input_AddEventCode.value );

		WebPacketManager.Instance.Send_Packet_Mission_AddEvent ( type, code );
		
		m_Input_AddEventType.value	= string.Empty;
		m_Input_AddEventCode.value	= string.Empty;
		
		OnButtonClose ( );
	}


	#endregion
}
