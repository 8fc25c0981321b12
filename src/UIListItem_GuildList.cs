/*
 * Fills one reusable guild list row and handles its buttons. UpdateData skips cell data of other
 * types. SetData shows the join method text, guild mark, names and member count, and shows either
 * the recommend button or the join button. Join checks, in order, the user's join limit, a full
 * guild and a full waiting list, and shows a toast for the first one that holds; otherwise it
 * sends a join request. Cancel and detail requests go straight to the server by guild ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIListItem_GuildList : UIReuseScrollViewCell
{
	public UISprite m_Sprite_Icon; // 아이콘
	public UILabel m_Label_JoinState; // 가입방식
	public UILabel m_Label_GuildName; // 길드명
	public UILabel m_Label_MasterName; // 길드마스터
	public UILabel m_Label_MemberCount; // 가입인원
	public GameObject m_Button_Join; // 가입신청
	public GameObject m_Button_Recommend; // 추천길드
	
	private RecvGuildListInfo m_GuildInfo;
	
	public override void UpdateData( IReuseCellData CellData )
	{
		UIListItem_GuildListCellData data = CellData as UIListItem_GuildListCellData;
		if( data == null )
			return;

		m_GuildInfo = data.m_GuildInfo;
		
		SetData();
	}
	
	private void SetData()
	{
		// Join type 0 gets one text, and any other value gets the second.
		if( m_GuildInfo.m_JoinType == 0 )
			m_Label_JoinState.text = LocalizationManager.Instance.GetTextValue( 2610 );
		else
			m_Label_JoinState.text = LocalizationManager.Instance.GetTextValue( 2611 );
		
		if ( m_GuildInfo.m_RecommendGuild )
		{
			m_Button_Recommend.SetActive( true );
			m_Button_Join.SetActive( false );
		}
		else
		{
			m_Button_Recommend.SetActive( false );
			m_Button_Join.SetActive( true );
		}
		
		// The mark index is padded to two digits: icon 7 gives "Guild_mark_07".
		string iconSpriteName = string.Format( "Guild_mark_{0}", m_GuildInfo.m_Icon.ToString( "00" ) );
		m_Sprite_Icon.spriteName = iconSpriteName;
		m_Label_GuildName.text = m_GuildInfo.m_GuildName;
		m_Label_MasterName.text = m_GuildInfo.m_MasterName;
		// Shown as current and maximum members, such as "12 / 30".
		m_Label_MemberCount.text = string.Format( "{0} / {1}", m_GuildInfo.m_MemberCount, m_GuildInfo.m_MaxMemberCount );
	}
	
	// 신청
	public void OnButton_Join()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );
		
		// 이미 길드소속
		if ( DataManager.Instance.m_RecvGuildData.m_JoinLimit )
		{
			UI.OpenToastNotice( 2622 );
		}
		// 인원부족
		else if ( m_GuildInfo.m_MemberCount >= m_GuildInfo.m_MaxMemberCount )
		{
			UI.OpenToastNotice( 2623 );
		}
		else if(m_GuildInfo.m_WaitingJoinMax)
		{
			UI.OpenToastNotice( 2624 );
		}
		else
		{
			// The second argument is 1 here and 0 in the cancel handler; that is the only
			// difference between the two requests.
			WebPacketManager.Instance.Send_Packet_Guild_Request( m_GuildInfo.m_Guild_ID, 1 );
		}
	}
	
	// 신청취소
	public void OnButton_Join_Cancel()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );
		WebPacketManager.Instance.Send_Packet_Guild_Request( m_GuildInfo.m_Guild_ID, 0 );
	}
	
	// 상세보기
	public void OnButton_Info()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );
		WebPacketManager.Instance.Send_Packet_Guild_Info( m_GuildInfo.m_Guild_ID );
	}
}

/// <summary>
/// Row data for the guild list: index plus guild record; Index reads and writes m_Index.
/// </summary>
public class UIListItem_GuildListCellData : IReuseCellData
{
	public int m_Index;
	public RecvGuildListInfo m_GuildInfo;
	
	public UIListItem_GuildListCellData( int index, RecvGuildListInfo info )
	{
		m_Index = index;
		m_GuildInfo = info;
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
