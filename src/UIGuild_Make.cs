/*
 * Drives the guild creation form. SetData resets it to auto approval, empty inputs and mark 1. The
 * buttons switch the approval toggle and open the mark selector, and OnButton_GuildMake sends the
 * create request. The join type is read from whichever toggle object is active and the mark from
 * m_Select_Icon, so the request matches what the form shows when pressed.
 */
using UnityEngine;

// 길드 생성

public class UIGuild_Make : MonoBehaviour
{
	public UISprite 	m_Sprite_Icon;

	public GameObject 	m_Object_Auto;
	public GameObject 	m_Object_Manual;

	public UIInput m_Input_Name;
	public UIInput m_Input_Info;
	public UIInput m_Input_Notice;

	/// <summary>
	/// Public field that is also returned by GetSelectGuildIconIndex; RefreshGuildIcon keeps it and
	/// the sprite in step.
	/// </summary>
	public int m_Select_Icon = 1;

	public void SetData()
	{
		m_Object_Auto.SetActive( true );
		m_Object_Manual.SetActive( false );

		m_Input_Name.value = string.Empty;
		m_Input_Info.value = string.Empty;
		m_Input_Notice.value = string.Empty;

		RefreshGuildIcon( 1 );
	}

	// 길드 마크 변경
	public void RefreshGuildIcon( int index )
	{
		m_Select_Icon = index;

		string name = string.Format( "Guild_mark_{0}", m_Select_Icon.ToString("00") );
		m_Sprite_Icon.spriteName = name;
	}

	public int GetSelectGuildIconIndex()
	{
		return m_Select_Icon;
	}

	public void OnButton_CheckAuto()
	{
		m_Object_Auto.SetActive( true );
		m_Object_Manual.SetActive( false );
	}

	public void OnButton_CheckManual()
	{
		m_Object_Auto.SetActive( false );
		m_Object_Manual.SetActive( true );
	}

	public void OnButton_ChangeIcon()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		UI.SetVisiblePanel<UIPanel_UserInfoWorld>( true, (UIPanel_UserInfoWorld panel) => 
		{
			if( panel != null )
			{
				panel.SetData_GuildMark();
			}
		});
	}

	public void OnButton_GuildMake()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		string name 	= m_Input_Name.value;
		string info 	= m_Input_Info.value;
		string notice	= m_Input_Notice.value;

		// Only the name is required; info and notice may be empty. The name check runs before the
		// join-limit check, so an empty name shows its toast first.
		if( m_Input_Name.value == string.Empty )
		{
			UI.OpenToastNotice( 2632 ); // 입력하세요
			return;
		}

		if( DataManager.Instance.m_RecvGuildData.m_JoinLimit == true )
		{
			UI.OpenToastNotice( 2622 ); // 가입할 수 없음
			return;
		}

		int joinType = 1; // 0: 자동 승인, 1: 수동 승인

		// An active auto object gives join type 0; otherwise 1 is sent.
		if( m_Object_Auto.activeSelf == true )
		{
			joinType = 0;
		}

		WebPacketManager.Instance.Send_Packet_Guild_Create( name, joinType, m_Select_Icon, info, notice );
	}

	/// <summary>
	/// Same width budgets as the guild info panel: 60 for Label_Notice, 40 for Label_Introduction,
	/// 20 otherwise, with each Hangul syllable counting 2 and chars past the budget dropped.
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
			if( ch >= 0xAC00 && ch <= 0xD7AF )
			{
				length += 2;
			}
			else
			{
				length += 1;
			}

			if( length <= maxCount )
			{
				newValue += ch;
			}
		}

		input.value = newValue;
	}
}
