/*
 * Shows two guild lists from the cached guild data, the left one from m_List_Join and the right
 * one from m_ListRecommend, and sends refresh and search requests to the server. SetData and
 * RefreshData both reset scrolling and rebuild both grids. RefreshData's search flag picks the
 * left title, whether the left refresh button shows, and which empty message appears on the right.
 * The refresh button is rate-limited by the timestamp in m_RefreshTime.
 */
using System.Collections.Generic;
using UnityEngine;

// 길드 가입

public class UIGuild_Join : MonoBehaviour
{
	public UIReuseGrid m_Grid_Left;
	public UIReuseGrid m_Grid_Right;

	public UIPanel m_ScrollView_Left;
	public UIPanel m_ScrollView_Right;

	public UIInput m_Input_Search;

	public GameObject m_Object_Info_Left;
	public GameObject m_Object_Info_Right;
	public UILabel m_Label_Info_Right;
	public UILabel m_Label_LeftTitle;
	public GameObject m_Button_LeftRefresh;

	/// <summary>
	/// Starts at the DateTime default, so the first refresh is far more than 30 seconds after it
	/// and is allowed.
	/// </summary>
	private System.DateTime m_RefreshTime;
	private System.DateTime m_SearchTime;

	public void SetData()
	{
		m_Object_Info_Left.SetActive( true );
		m_Object_Info_Right.SetActive( true );

		m_Grid_Left.ClearItem( false );
		m_Grid_Right.ClearItem( false );

		ResetPos();

		m_Button_LeftRefresh.SetActive( true );

		SetList_Left();
		SetList_Right( false );
	}

	// 길드 새로고침
	public void RefreshData( bool search )
	{
		ResetPos();

		if( search == true )
		{
			// A search result hides the left refresh button and retitles the left list.
			m_Button_LeftRefresh.SetActive( false );
			m_Label_LeftTitle.text = LocalizationManager.Instance.GetTextValue( 2629, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 검색한 길드
		}
		else
		{
			m_Button_LeftRefresh.SetActive( true );
			m_Label_LeftTitle.text = LocalizationManager.Instance.GetTextValue( 2606, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 가입한 길드
		}

		SetList_Left();
		SetList_Right( search );
	}

	public void ResetPos()
	{
		// Both panels are reset the same way as the guild info panel; if the left panel is
		// missing, this returns before touching the right one.
		if( m_ScrollView_Left == null )
		{
			return;
		}

		var spring = m_ScrollView_Left.GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.strength = 0f;
		}

		m_ScrollView_Left.transform.localPosition = new Vector3( 0f, 0f, 0f );
		m_ScrollView_Left.clipOffset = new Vector2( 0f, 0f );

		if( m_ScrollView_Right == null )
		{
			return;
		}

		var spring2 = m_ScrollView_Right.GetComponent<SpringPanel>();
		if (spring2 != null)
		{
			spring2.strength = 0f;
		}

		m_ScrollView_Right.transform.localPosition = new Vector3( 0f, 0f, 0f );
		m_ScrollView_Right.clipOffset = new Vector2( 0f, 0f );
	}

	private void SetTestList()
	{
		List<RecvGuildListInfo> listInfo = new List<RecvGuildListInfo>();

		List<RecvGuildListInfo> listDummy = new List<RecvGuildListInfo>();

		for( int i = 0; i < 10; ++i )
		{
			// Icon index alternates 0, 1, 0, 1 with the loop counter's parity.
			int iconIndex = (i%2 == 0) ? 0 : 1;
			// Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and the
			// auto flag is true about half the time.
			bool autoState = ( Random.Range( 0, 2 ) == 0 ) ? true : false;
			RecvGuildListInfo info = new RecvGuildListInfo( i, i + 1, iconIndex, "추천 길드 테스트 " + (i+1), "추천 길드장 " + (i+1), i + 1, 10, true, autoState );
			listDummy.Add( info );
		}

		DataManager.Instance.m_RecvGuildData.SetData_Recommend( listDummy );
	}

	private void SetTestSearchList()
	{
		List<RecvGuildListInfo> listInfo = new List<RecvGuildListInfo>();

		List<RecvGuildListInfo> listDummy = new List<RecvGuildListInfo>();

		// Empties the recommended list before one generated search result is stored.
		DataManager.Instance.m_RecvGuildData.m_ListRecommend.Clear();

		for( int i = 0; i < 1; ++i )
		{
			RecvGuildListInfo info = new RecvGuildListInfo( i, i + 1, 0, "검색 길드 테스트 " + (i+1), "검색 길드장 " + (i+1), i + 1, 10, true, false );
			listDummy.Add( info );
		}

		DataManager.Instance.m_RecvGuildData.SetData_Recommend( listDummy );
	}

	private void SetList_Left()
	{
		m_Grid_Left.ClearItem( false );

		for( int i = 0; i < DataManager.Instance.m_RecvGuildData.m_List_Join.Count; ++i )
		{
			UIListItem_GuildListCellData cellData = new UIListItem_GuildListCellData( i, DataManager.Instance.m_RecvGuildData.m_List_Join[i] );
			m_Grid_Left.AddItem( cellData, false );
		}

		m_Grid_Left.UpdateAllCellData();

		// The left info object appears only when there are no joined guilds.
		if( DataManager.Instance.m_RecvGuildData.m_List_Join.Count > 0 )
		{
			m_Object_Info_Left.SetActive( false );
		}
		else
		{
			m_Object_Info_Left.SetActive( true );
		}
	}

	private void SetList_Right( bool search )
	{
		m_Grid_Right.ClearItem( false );

		for( int i = 0; i < DataManager.Instance.m_RecvGuildData.m_ListRecommend.Count; ++i )
		{
			UIListItem_GuildListCellData cellData = new UIListItem_GuildListCellData( i, DataManager.Instance.m_RecvGuildData.m_ListRecommend[i] );
			m_Grid_Right.AddItem( cellData, false );
		}

		m_Grid_Right.UpdateAllCellData();

		if( DataManager.Instance.m_RecvGuildData.m_ListRecommend.Count > 0 )
		{
			m_Object_Info_Right.SetActive( false );
		}
		else
		{
			m_Object_Info_Right.SetActive( true );

			// The search flag decides which message fills an empty right list.
			if( search == true )
			{
				m_Label_Info_Right.text = LocalizationManager.Instance.GetTextValue( 2628, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 검색 결과가 없습니다.
			}
			else
			{
				m_Label_Info_Right.text = LocalizationManager.Instance.GetTextValue( 2616, LanguageDefine.Type.Common, LanguageDefine.StringType.name ); // 가입할 수 있는 길드가 없습니다.
			}
		}
	}

	public void OnButton_Refresh()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		// Time since the last accepted refresh. A press within 30 seconds shows a toast and keeps
		// the old timestamp, so the wait counts from the last request actually sent.
		var time = System.DateTime.UtcNow - m_RefreshTime;

		if( time.TotalSeconds < 30 )
		{
			UI.OpenToastNotice( 2704 ); // 너무 빠름
			return;
		}

		m_RefreshTime = System.DateTime.UtcNow;

		WebPacketManager.Instance.Send_Packet_Guild_Plaza();
	}

	public void OnButton_Search()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		string search = m_Input_Search.value;
		// Rejects only an empty string or a single space; any other whitespace is sent.
		if( search == string.Empty || search == " ")
		{
			UI.OpenToastNotice( 2651 ); // 입력된 단어가 없음
			return;
		}

		WebPacketManager.Instance.Send_Packet_Guild_Plaza_Search( search );
	}

	/// <summary>
	/// Same width trimming as the guild info handler, with a fixed budget of 20 where each Hangul
	/// syllable counts 2.
	/// </summary>
	public void onChangeInput()
	{
		string value = m_Input_Search.value;
		string newValue = string.Empty;
		int maxCount = 20;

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

		m_Input_Search.value = newValue;
	}
}
