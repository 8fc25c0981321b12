/*
 * Fills a guild panel from the cached guild data in DataManager.Instance.m_RecvGuildData and sends
 * guild requests through WebPacketManager from its buttons. SetData_Info shows the read-only view
 * with the member list. SetData_Master and RefreshData_Master show the editable view with the
 * join-request list. Both views share one grid, one title label and one count label, so the list
 * method that ran last decides what they show. Each refresh path calls ResetPos before refilling
 * the grid, so a new list starts at its first row. m_Select_Icon holds the chosen mark index,
 * which GetSelectGuildIconIndex returns.
 */
using System.Collections.Generic;
using UnityEngine;
using static Sort;

// 길드 정보

public class UIGuild_Info : MonoBehaviour
{
	/// <summary>
	/// Shared by the member list and the join-request list; SetList_Member and SetList_JoinRequest
	/// each clear it before adding their own cells.
	/// </summary>
	public UIReuseGrid m_Grid_Member;

	/// <summary>
	/// Scroll panel that ResetPos moves back to the origin; when it is unassigned, ResetPos does
	/// nothing.
	/// </summary>
	public UIPanel m_ScrollView;

	public UILabel m_Label_GuildName;

	/// <summary>
	/// Rewritten by whichever of SetList_Member or SetList_JoinRequest runs last; the join-request
	/// list blanks the count label.
	/// </summary>
	public UILabel m_Label_MemberTitle;
	public UILabel m_Label_MemberCount; // 28(달성시 파랑) / 30


	public UISprite		m_Sprite_Icon_Info;
	public UILabel 		m_Label_JoinState_Info;
	public UILabel 		m_Label_Notice_Info;

	public UISprite		m_Sprite_Icon_Master;

	/// <summary>
	/// Each method that touches these leaves exactly one of the two active, and the join-type
	/// buttons read activeSelf to tell which join type is currently shown.
	/// </summary>
	public GameObject 	m_Object_Auto_Master;
	public GameObject 	m_Object_Manual_Master;
	public UILabel 		m_Label_Info_Master;
	public UILabel 		m_Label_Notice_Master;
	/// <summary>
	/// Seeded with the cached info and notice text; the current value is what the change buttons
	/// send.
	/// </summary>
	public UIInput 		m_Input_Info_Master;
	public UIInput 		m_Input_Notice_Master;
	/// <summary>
	/// Always hidden while members are listed, and in the join-request view shown only when there
	/// are no requests.
	/// </summary>
	public GameObject 	m_Object_Right_Info;

	/// <summary>
	/// SetData_Info activates one of these three groups according to the guild grade; the master
	/// views hide only the withdraw group.
	/// </summary>
	public GameObject 	m_Group_Withdraw; 
	public GameObject 	m_Group_Dissolution;
	public GameObject 	m_Group_SubMasterReturn;

	/// <summary>
	/// Set from the cached icon by SetData_Info and from the argument by the int overload of
	/// RefreshData_Master, and read back through GetSelectGuildIconIndex.
	/// </summary>
	private int 		m_Select_Icon = 1;

	/// <summary>
	/// Zeroes the strength of any SpringPanel on the scroll panel, then sets both its position and
	/// its clip offset to zero. NGUI scrolling moves these two together in opposite directions, so
	/// resetting only one would leave the clipped area out of line with the content.
	/// </summary>
	public void ResetPos()
	{
		if (m_ScrollView == null)
		{
			return;
		}

		var spring = m_ScrollView.GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.strength = 0f;
		}

		m_ScrollView.transform.localPosition = new Vector3( 0f, 0f, 0f );
		m_ScrollView.clipOffset = new Vector2( 0f, 0f );
	}

	// 길드 정보 표시
	public void SetData_Info()
	{
		// Stores the cached icon so GetSelectGuildIconIndex reports the current mark until another
		// is picked. The sprite name pads the index to two digits, e.g. icon 3 gives Guild_mark_03
		// and icon 12 gives Guild_mark_12.
		m_Select_Icon = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon;
		string name = string.Format( "Guild_mark_{0}", DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon.ToString("00") );
		m_Sprite_Icon_Info.spriteName = name;

		m_Label_GuildName.text = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName;

		// Join type 0 selects one localized text and any other value selects the other; the master
		// view applies the same 0 test to its toggle objects.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_JoinType == 0 )
		{
			m_Label_JoinState_Info.text = LocalizationManager.Instance.GetTextValue( 2610, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 자동 승인
		}
		else
		{
			m_Label_JoinState_Info.text = LocalizationManager.Instance.GetTextValue( 2611, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 수동 승인
		}

		m_Label_Notice_Info.text = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice;

		// Grade 2 shows only the dissolution group, grade 1 only the sub-master return group, and
		// every other grade only the withdraw group, so exactly one of the three is visible.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2 )
		{
			m_Group_Withdraw.SetActive( false );
			m_Group_Dissolution.SetActive( true );
			m_Group_SubMasterReturn.SetActive( false );
		}
		else if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 )
		{
			m_Group_Withdraw.SetActive( false );
			m_Group_Dissolution.SetActive( false );
			m_Group_SubMasterReturn.SetActive( true );
		}
		else
		{
			m_Group_Withdraw.SetActive( true );
			m_Group_Dissolution.SetActive( false );
			m_Group_SubMasterReturn.SetActive( false );
		}

		// The scroll is reset before the grid is refilled, so the member list is shown from its
		// start.
		ResetPos();
		SetList_Member();
	}

	// 길드 마스터 표시
	public void SetData_Master()
	{
		// Unlike SetData_Info, this leaves m_Select_Icon unchanged and only draws the cached mark.
		string name = string.Format( "Guild_mark_{0}", DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon.ToString("00") );
		m_Sprite_Icon_Master.spriteName = name;

		m_Label_GuildName.text = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName;

		// Join type 0 activates the auto object and any other value the manual object;
		// OnButton_CheckAuto_Master and OnButton_CheckManual_Master compare against this state
		// later.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_JoinType == 0 )
		{
			m_Object_Auto_Master.SetActive( true );
			m_Object_Manual_Master.SetActive( false );
		}
		else
		{
			m_Object_Auto_Master.SetActive( false );
			m_Object_Manual_Master.SetActive( true );
		}

		// Label and input get the same cached text, so editing starts from the current value.
		m_Label_Notice_Master.text 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice;
		m_Input_Notice_Master.value = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice;

		m_Label_Info_Master.text 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuindInfo;
		m_Input_Info_Master.value 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuindInfo;

		// Only the withdraw group is hidden here; the dissolution and sub-master groups keep
		// whatever state SetData_Info last gave them.
		m_Group_Withdraw.SetActive( false );

		ResetPos();
		SetList_JoinRequest();

		// Sent after the view is filled from the cache, using the guild id held in the user data.
		WebPacketManager.Instance.Send_Packet_Guild_Master_GetInfo( DataManager.Instance.m_RecvUserData.m_Guild_ID, 0 ); // 0 : 길드 상세정보
	}

	// 길드 마스터 수정 내역 표시
	public void RefreshData_Master()
	{
		// Redraws the same fields as SetData_Master but sends no detail request.
		string name = string.Format( "Guild_mark_{0}", DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon.ToString("00") );
		m_Sprite_Icon_Master.spriteName = name;

		m_Label_GuildName.text = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName;

		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_JoinType == 0 )
		{
			m_Object_Auto_Master.SetActive( true );
			m_Object_Manual_Master.SetActive( false );
		}
		else
		{
			m_Object_Auto_Master.SetActive( false );
			m_Object_Manual_Master.SetActive( true );
		}

		m_Label_Notice_Master.text 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice;
		m_Input_Notice_Master.value = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice;

		m_Label_Info_Master.text 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuindInfo;
		m_Input_Info_Master.value 	= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuindInfo;

		m_Group_Withdraw.SetActive( false );

		ResetPos();
		SetList_JoinRequest();
	}

	// 길드원 리프레시
	public void RefreshGuildMember()
	{
		// Rebuilds only the list, title and count; the guild name, notice and button groups keep
		// their current state.
		ResetPos();
		SetList_Member();
	}

	// 길드 가입 요청 리프레시
	public void RefreshJoinRequest()
	{
		ResetPos();
		SetList_JoinRequest();
	}

	// 길드 마크 변경
	public void RefreshData_Master( int index )
	{
		// Changes only the local selection and the master-view sprite; nothing is sent and the
		// cached guild icon is not written.
		m_Select_Icon = index;

		string name = string.Format( "Guild_mark_{0}", m_Select_Icon.ToString("00") );
		m_Sprite_Icon_Master.spriteName = name;
	}

	public int GetSelectGuildIconIndex()
	{
		return m_Select_Icon;
	}

	/// <summary>
	/// Fills the member list with generated entries, but only when it is empty, so existing members
	/// are never replaced. It builds one entry with id 0 and twenty more with ids 1 to 20, passing
	/// the same list instances to every constructor call.
	/// </summary>
	private void TestList_Member()
	{
		if( DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Count > 0 )
		{
			return;
		}

		List<RecvGuildUserInfo> listDummy = new List<RecvGuildUserInfo>();

		List<long> listMemberEquip = new List<long>();
		listMemberEquip.Add( 1001204 );
		listMemberEquip.Add( 1002304 );
		listMemberEquip.Add( 1008304 );

		List<long> listMemberPartUse 		= new List<long>();
		listMemberPartUse.Add( 511001 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 521003 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 531005 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 531007 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );

		List<long> listMemberPartCollection 	= new List<long>();
		listMemberPartCollection.Add( 513003 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 5 );
		listMemberPartCollection.Add( 523002 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 4 );
		listMemberPartCollection.Add( 533008 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 5 );
		listMemberPartCollection.Add( 534007 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 4 );

		List<long> listMemberWeaponUse 			= new List<long>();
		listMemberWeaponUse.Add( 511004 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );
		listMemberWeaponUse.Add( 521002 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );
		listMemberWeaponUse.Add( 531001 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 5 );
		listMemberWeaponUse.Add( 531008 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );

		List<long> listIsuse = new List<long>();
		listIsuse.Add( 2001106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2004106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2007106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2003106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2010106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2006106 ); listIsuse.Add( 1 );

		RecvGuildUserInfo masterInfo = new RecvGuildUserInfo( 0, "테스트 길드 마스터", 0, 0, 0, 0, 9, 
		listMemberEquip, listMemberPartUse, listMemberPartCollection, listMemberWeaponUse, listIsuse, 250, 25, 0, 0 );

		listDummy.Add( masterInfo );

		for( int i = 0; i < 20; ++i )
		{
			RecvGuildUserInfo memberInfo = new RecvGuildUserInfo( i + 1, "테스트 길드 유저 " + (i+1), 0, 0, 0, 0, 1, 
			listMemberEquip, listMemberPartUse, listMemberPartCollection, listMemberWeaponUse, listIsuse, 250, 25, 0, 0 );

			listDummy.Add( memberInfo );
		}

		DataManager.Instance.m_RecvGuildData.SetData_GuildMember( listDummy );
	}

	/// <summary>
	/// Builds twenty generated join requests with ids 0 to 19 and hands them to
	/// SetData_GuildJoinRequest; unlike TestList_Member, it runs whether or not requests already
	/// exist.
	/// </summary>
	private void TestList_JoinRequest()
	{
		List<RecvGuildUserInfo> listDummy = new List<RecvGuildUserInfo>();

		List<long> listMemberEquip = new List<long>();
		listMemberEquip.Add( 1001204 );
		listMemberEquip.Add( 1002304 );
		listMemberEquip.Add( 1008304 );

		List<long> listMemberPartUse 		= new List<long>();
		listMemberPartUse.Add( 511001 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 521003 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 531005 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );
		listMemberPartUse.Add( 531007 ); listMemberPartUse.Add( 100000 ); listMemberPartUse.Add( 0 );

		List<long> listMemberPartCollection 	= new List<long>();
		listMemberPartCollection.Add( 513003 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 5 );
		listMemberPartCollection.Add( 523002 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 4 );
		listMemberPartCollection.Add( 533008 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 5 );
		listMemberPartCollection.Add( 534007 ); listMemberPartCollection.Add( 100000 ); listMemberPartCollection.Add( 4 );

		List<long> listMemberWeaponUse 			= new List<long>();
		listMemberWeaponUse.Add( 511004 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );
		listMemberWeaponUse.Add( 521002 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );
		listMemberWeaponUse.Add( 531001 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 5 );
		listMemberWeaponUse.Add( 531008 ); listMemberWeaponUse.Add( 100000 ); listMemberWeaponUse.Add( 0 );

		List<long> listIsuse = new List<long>();
		listIsuse.Add( 2001106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2004106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2007106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2003106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2010106 ); listIsuse.Add( 1 );
		listIsuse.Add( 2006106 ); listIsuse.Add( 1 );

		for( int i = 0; i < 20; ++i )
		{
			RecvGuildUserInfo memberInfo = new RecvGuildUserInfo( i, "테스트 가입 요청 유저 " + (i+1), 0, 0, 0, 0, 0, 
			listMemberEquip, listMemberPartUse, listMemberPartCollection, listMemberWeaponUse, listIsuse, 100, 200, 300, 0 );

			listDummy.Add( memberInfo );
		}

		DataManager.Instance.m_RecvGuildData.SetData_GuildJoinRequest( listDummy );
	}

	private void SetList_Member()
	{
		m_Object_Right_Info.SetActive( false );

		m_Label_MemberTitle.text = LocalizationManager.Instance.GetTextValue( 2646, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 길드원
		// Current list size over the cached maximum, e.g. 28 entries with a maximum of 30 give "28
		// / 30".
		m_Label_MemberCount.text = string.Format( "{0} / {1}", 
		DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Count, DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_MaxMemberCount );

		m_Grid_Member.ClearItem( false );

		// Sorts the shared DataManager list in place before building cells, so cell index i
		// follows the sorted order and the cached list stays sorted afterwards.
		DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Sort( new Sort_GuildUserInfo() );

		for( int i = 0; i < DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Count; ++i )
		{
			UIListItem_GuildUserCellData cellData = new UIListItem_GuildUserCellData( i, DataManager.Instance.m_RecvGuildData.m_ListGuildMember[i] );
			m_Grid_Member.AddItem( cellData, false );
		}

		// Called once, after every cell has been added.
		m_Grid_Member.UpdateAllCellData();
	}

	private void SetList_JoinRequest()
	{
		// Join requests keep their received order: no sort is applied, and the count label is
		// blanked.
		m_Label_MemberTitle.text = LocalizationManager.Instance.GetTextValue( 2607, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 가입 요청
		m_Label_MemberCount.text = string.Empty;

		m_Grid_Member.ClearItem( false );

		for( int i = 0; i < DataManager.Instance.m_RecvGuildData.m_ListGuildJoinRequest.Count; ++i )
		{
			UIListItem_GuildUserCellData cellData = new UIListItem_GuildUserCellData( i, DataManager.Instance.m_RecvGuildData.m_ListGuildJoinRequest[i] );
			m_Grid_Member.AddItem( cellData, false );
		}

		m_Grid_Member.UpdateAllCellData();

		// The info object appears only when the request list is empty.
		if( DataManager.Instance.m_RecvGuildData.m_ListGuildJoinRequest.Count > 0 )
		{
			m_Object_Right_Info.SetActive( false );
		}
		else
		{
			m_Object_Right_Info.SetActive( true );
		}
	}

	public void OnButton_ChangeIcon_Master()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		// Opens UIPanel_UserInfoWorld and calls SetData_GuildMark on the panel that the callback
		// receives; the callback skips a null panel.
		UI.SetVisiblePanel<UIPanel_UserInfoWorld>( true, (UIPanel_UserInfoWorld panel) => 
		{
			if( panel != null )
			{
				panel.SetData_GuildMark();
			}
		});
	}

	public void OnButton_CheckAuto_Master()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		// Returns early when auto is already shown, so repeated taps send no duplicate packet.
		if( m_Object_Auto_Master.activeSelf == true )
		{
			return;
		}

		// The toggle switches before any request goes out, so the view does not wait for a reply.
		m_Object_Auto_Master.SetActive( true );
		m_Object_Manual_Master.SetActive( false );

		// Grade 2 uses the master packet and grade 1 the sub-master packet; any other grade
		// changes only the toggle and sends nothing.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinType( 0 );
		}
		else if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_SubMaster_ChangeJoinType( 0 );
		}
	}

	public void OnButton_CheckManual_Master()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		if( m_Object_Manual_Master.activeSelf == true )
		{
			return;
		}

		m_Object_Auto_Master.SetActive( false );
		m_Object_Manual_Master.SetActive( true );

		// Same grade split as the auto button, with join type 1.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinType( 1 );
		}
		else if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_SubMaster_ChangeJoinType( 1 );
		}
	}

	public void OnButton_ChangeNotice_Master()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		// Only an exactly empty value is rejected; text made of spaces is sent as is.
		if( m_Input_Notice_Master.value == string.Empty )
		{
			UI.OpenToastNotice( 2651 ); // 입력된 단어가 없음
			return;
		}

		WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeNotice( m_Input_Notice_Master.value );
	}

	public void OnButton_ChangeInfo_Master()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		if( m_Input_Info_Master.value == string.Empty )
		{
			UI.OpenToastNotice( 2691 ); // 입력된 단어가 없음
			return;
		}

		// Grade 2 sends the master packet and grade 1 the sub-master packet; other grades send
		// nothing after passing the empty check.
		if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeInfo( m_Input_Info_Master.value );
		}
		else if( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 )
		{
			WebPacketManager.Instance.Send_Packet_Guild_SubMaster_ChangeInfo( m_Input_Info_Master.value );
		}
	}

	public void OnButton_GuildWithDraw()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		var guildData = DataManager.Instance.m_RecvGuildData.m_GuildInfo;
		// The localized text serves as a format string, with the guild name as argument {0}.
		string text = string.Format( LocalizationManager.Instance.GetTextValue( 2648, LanguageDefine.Type.Common, LanguageDefine.StringType.name ), guildData.m_GuildName);

		UI.OpenMessageBox( 10000 , text, false, false, false, 
		(bool state)=> 
		{
			// The request is sent only when the message box reports true; false sends nothing.
			if( state == true )
			{
				// Uses the guild id held in the user data rather than a field of the guild info.
				WebPacketManager.Instance.Send_Packet_Guild_Withdraw( DataManager.Instance.m_RecvUserData.m_Guild_ID );
			}
		});
	}

	public void OnButton_GuildDissolution()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		var guildData = DataManager.Instance.m_RecvGuildData.m_GuildInfo;
		string text = string.Format( LocalizationManager.Instance.GetTextValue( 2671, LanguageDefine.Type.Common, LanguageDefine.StringType.name ), guildData.m_GuildName);

		UI.OpenMessageBox( 10000, text, false, false, false, 
		(bool state)=> 
		{
			if( state == true )
			{
				// Same confirmation pattern as withdrawal, with the dissolution text and packet.
				WebPacketManager.Instance.Send_Packet_Guild_Master_Dissolution( DataManager.Instance.m_RecvUserData.m_Guild_ID );
			}
		});
	}

	public void OnButton_GuildSubMasterReturn()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		var guildData = DataManager.Instance.m_RecvGuildData.m_GuildInfo;
		string text = string.Format( LocalizationManager.Instance.GetTextValue( 2698, LanguageDefine.Type.Common, LanguageDefine.StringType.name ), guildData.m_GuildName);

		UI.OpenMessageBox( 10000, text, false, false, false, 
		(bool state)=> 
		{
			if( state == true )
			{
				// This request takes no guild id, unlike withdrawal and dissolution.
				WebPacketManager.Instance.Send_Packet_Guild_SubMaster_Return();
			}
		});
	}

	/// <summary>
	/// Trims the input in place to a width budget chosen by the input's GameObject name: 60 for
	/// Label_Notice, 40 for Label_Introduction, 20 for any other name.
	/// </summary>
	public void onChangeInput( UIInput input )
	{
		string value = input.value;
		string newValue = string.Empty;
		int maxCount = 20;
		if( input.name == "Label_Notice" )
		{
			maxCount = 60;
		}
		else if( input.name == "Label_Introduction" )
		{
			maxCount = 40;
		}

		int length = 0;

		foreach( char ch in value )
		{
			// Characters from U+AC00 to U+D7AF, the Hangul Syllables block, count 2; every other
			// char counts 1.
			if( ch >= 0xAC00 && ch <= 0xD7AF )
			{
				length += 2;
			}
			else
			{
				length += 1;
			}

			// A char is kept only while the running total stays within the budget. The total keeps
			// growing afterwards, so every later char is dropped too. With a budget of 20, ten
			// syllables total exactly 20 and all fit. One Latin letter followed by ten syllables
			// reaches 21 at the last syllable, which is dropped.
			if( length <= maxCount )
			{
				newValue += ch;
			}
		}

		input.value = newValue;
	}
}
