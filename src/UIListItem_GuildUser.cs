/*
 * Fills one reusable guild member row and handles its buttons. SetData marks the local user's own
 * row and fills in name, score, rank sprite, picture and access time. It then picks a join-request
 * layout or a member layout by the row's guild role; members who are master or vice-master get a
 * role icon, and the name shifts to make room for it. Approve and reject send a decision for this
 * row's user only when the local user is master or vice-master, and approve also shows a toast
 * instead when the guild is full. Info requests the user's details with a flag saying whether the
 * row is a current member.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIListItem_GuildUser : UIReuseScrollViewCell
{
	public GameObject m_Object_Me; // 유저
	public UISprite m_Sprite_Pic; // 유저 픽쳐
	public UISprite m_Sprite_Grade; // 랭크 등급
	public UILabel m_Label_Name; // 유저이름
	public UILabel m_Label_Score; // 스코어
	public UILabel m_Label_Time; // 접속시간
	public UISprite m_Sprite_GuildMaster; // 길드마스터
	public Transform m_Transform_Name; // 이름
	
	public GameObject m_Group_GuileMember; // 길드원
	public GameObject m_Group_JoinRequest; // 길드 가입요청

	private RecvGuildUserInfo m_UserInfo;
	
	public override void UpdateData( IReuseCellData CellData )
	{
		UIListItem_GuildUserCellData data = CellData as UIListItem_GuildUserCellData;
		if( data == null )
			return;

		m_UserInfo = data.m_UserInfo;
		
		SetData();
	}
	
	private void SetData()
	{
		// The row is marked as the local user's own when its user ID matches the logged-in user
		// data.
		if ( m_UserInfo.m_User_ID.Equals( DataManager.Instance.m_RecvUserData.m_nUserID ) )
		{
			m_Object_Me.SetActive( true );
		} else
		{
			m_Object_Me.SetActive( false );
		}
		
		m_Label_Name.text = m_UserInfo.m_User_Name;
		m_Label_Score.text = m_UserInfo.m_User_Score.ToString();
		// Grades count from 0 while sprite names count from 1: grade 0 gives "Challenge_Class_1".
		string rankSpriteName = string.Format( "Challenge_Class_{0}", m_UserInfo.m_User_Grade + 1 );
		m_Sprite_Grade.spriteName = rankSpriteName;
		m_Sprite_Pic.spriteName = CommonDefine.UI.GetPictureName( m_UserInfo.m_User_Pic );
		m_Label_Time.text = m_UserInfo.GetTime();
		
		// 길드가입 신청
		if ( m_UserInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.JOIN_REQUEST )
		{
			m_Group_GuileMember.SetActive( false );
			m_Group_JoinRequest.SetActive( true );
			m_Sprite_GuildMaster.gameObject.SetActive( false );
			// Name offsets depend on the layout: 0 for join requests, 29.3 when a role icon sits
			// beside the name, and -17 for plain members with no icon.
			m_Transform_Name.localPosition = new Vector3( 0, 0, 0 );
		}
		// 길드원
		else
		{
			m_Group_GuileMember.SetActive( true );
			m_Group_JoinRequest.SetActive( false );
			// 길드장
			if ( m_UserInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.MASTER )
			{
				m_Sprite_GuildMaster.gameObject.SetActive( true );
				m_Sprite_GuildMaster.spriteName = "Guild_Icon_Master";
				m_Transform_Name.localPosition = new Vector3( 29.3f, 0, 0 );
			}
			// 부길드장
			else if ( m_UserInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.VICEMASTER )
			{
				m_Sprite_GuildMaster.gameObject.SetActive( true );
				m_Sprite_GuildMaster.spriteName = "Guild_Icon_Vicemaster";
				m_Transform_Name.localPosition = new Vector3( 29.3f, 0, 0 );
			}
			// 일반 길드원
			else
			{
				m_Sprite_GuildMaster.gameObject.SetActive( false );
				m_Transform_Name.localPosition = new Vector3( -17f, 0, 0 );
			}
			
		}
		
	}
	
	// 승인
	public void OnButton_JoinRequest_YES()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );

		// 길드원 최대
		if ( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_MemberCount >= DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_MaxMemberCount )
		{
			// Reached when the local guild's member count has hit its maximum; no request is sent
			// then.
			UI.OpenToastNotice( 2693 );
		} else
		{
			// 길드장 승인
			if ( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade ==
				 ( int )eWorldGuildRoleState.MASTER )
			{
				// Master and vice-master send the same approval; for any other local role nothing
				// is sent and no message is shown.
				WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinRequest( ( int )eWorldGuildJoinState.YES,
																	  m_UserInfo.m_User_ID );
			}
			// 부길드장 승인
			else if ( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.VICEMASTER )
			{
				WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinRequest( ( int )eWorldGuildJoinState.YES,
																	  m_UserInfo.m_User_ID );
			}
		}
	}
	
	// 거부
	public void OnButton_JoinRequest_NO()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );
		// 길드장 거부
		if ( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.MASTER )
		{
			// Rejection has no capacity check and, like approval, sends only for a master or
			// vice-master.
			WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinRequest( ( int )eWorldGuildJoinState.NO,
																m_UserInfo.m_User_ID );
		}
		// 부길드장 거부
		else if ( DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade ==
				  ( int )eWorldGuildRoleState.VICEMASTER )
		{
			WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeJoinRequest( ( int )eWorldGuildJoinState.NO,
																m_UserInfo.m_User_ID );
		}
	}
	
	// 상세보기
	public void OnButton_Info()
	{
		// 사운드
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );
		// Every role except a pending join request counts as a member of this guild for the detail
		// request.
		bool myGuild = m_UserInfo.m_Guild_Grade == ( int )eWorldGuildRoleState.JOIN_REQUEST ? false : true;
		WebPacketManager.Instance.Send_Packet_Guild_UserInfo( m_UserInfo.m_User_ID, m_UserInfo.m_Guild_Grade, myGuild );
	}
}

/// <summary>
/// Row data for the member list: index plus user record; Index reads and writes m_Index.
/// </summary>
public class UIListItem_GuildUserCellData : IReuseCellData
{
	public int m_Index;
	public RecvGuildUserInfo m_UserInfo;
	
	public UIListItem_GuildUserCellData( int index, RecvGuildUserInfo info )
	{
		m_Index = index;
		m_UserInfo = info;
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
