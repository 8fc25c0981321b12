/*
 * Fills one reusable guild chat row from a chat record. UpdateData ignores cell data of any other
 * type, then SetData picks a layout from the record's type. Type 1 shows the normal chat group
 * with text, time, picture and a speech bubble. The join, leave, kick, master-change and three
 * vice-master-change types show the system group, with a localized line that inserts the record's
 * chat text. UIListItem_GuildChatCellData pairs an index with the record.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIListItem_GuildChat : UIReuseScrollViewCell
{
	public UISprite m_Sprite_BG; // 말풍선
	public UISprite m_Sprite_Pic; // 유저 픽쳐
	public UILabel m_Label_Name; // 유저이름
	public UILabel m_Label_Chat; // 대화
	public UILabel m_Label_Time; // 시간

	public GameObject m_Group_System; // 시스템 메시지 그룹
	public GameObject m_Group_Chat; // 일반 채팅 그룹

	public UILabel m_Label_SystemChat; // 시스템 대화
	public UILabel m_Label_SystemTime; // 시스템 시간

	/// <summary>
	/// Record given by the last accepted UpdateData; SetData reads only this field.
	/// </summary>
	private RecvGuildChatInfo m_GuildChatInfo;

	public override void UpdateData( IReuseCellData CellData )
	{
		UIListItem_GuildChatCellData data = CellData as UIListItem_GuildChatCellData;
		if( data == null )
			return;

		m_GuildChatInfo = data.m_GuildChatInfo;
		
		SetData();
	}

	private void SetData()
	{
		// The name is written for every record type before the layout is chosen.
		m_Label_Name.text = m_GuildChatInfo.m_Name;
		
		// 말풍선과 픽쳐 설정
		if ( m_GuildChatInfo.m_Type == 1 )
		{
			m_Group_System.SetActive( false );
			m_Group_Chat.SetActive( true );
			
			m_Label_Chat.text = m_GuildChatInfo.m_Chat;
			m_Label_Time.text = m_GuildChatInfo.GetTime();
			// The bubble width is the chat label width plus 35, so a 200-wide label gives a
			// 235-wide bubble.
			m_Sprite_BG.width = m_Label_Chat.width + 35;
			m_Sprite_Pic.spriteName = CommonDefine.UI.GetPictureName( m_GuildChatInfo.m_Pic );
			
			
			// Compares the sender's user ID with the logged-in user data, so the user's own
			// messages get a separate bubble sprite.
			if ( m_GuildChatInfo.m_User_ID.Equals( DataManager.Instance.m_RecvUserData.m_nUserID ) )
			{
				m_Sprite_BG.spriteName = "Guild_Chat_Me";
			}
			else
			{
				m_Sprite_BG.spriteName = "Guild_Chat";
			}
		}
		// 시스템 메시지
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.JOIN )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			// Each system type has its own localized format string with the chat text placed at
			// its first placeholder, and each hides the normal chat group; a type that matches no
			// branch leaves both groups as they were.
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2655 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.OUT )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2656 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.KICK )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2657 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.MASTER_CHANGE )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2658 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.VICEMASTER_CHANGE_1 )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2659 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.VICEMASTER_CHANGE_2 )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2660 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
		else if ( m_GuildChatInfo.m_Type == ( int )ChatType.VICEMASTER_CHANGE_3 )
		{
			m_Group_System.SetActive( true );
			m_Group_Chat.SetActive( false );
			m_Label_SystemChat.text = string.Format( LocalizationManager.Instance.GetTextValue( 2661 ), m_GuildChatInfo.m_Chat );
			m_Label_SystemTime.text = m_GuildChatInfo.GetTime();
		}
	}
}

/// <summary>
/// Row data for the chat list: the index plus the chat record; Index reads and writes m_Index.
/// </summary>
public class UIListItem_GuildChatCellData : IReuseCellData
{
	public int m_Index;
	public RecvGuildChatInfo m_GuildChatInfo;
	
	
	public UIListItem_GuildChatCellData( int index, RecvGuildChatInfo info )
	{
		m_Index = index;
		m_GuildChatInfo = info;
	}
	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}
}
