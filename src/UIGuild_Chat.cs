/*
 * Shows the guild notice and chat log in a reusable grid and sends chat messages through the guild
 * log packet. SetData and RefreshData both run ResetPos before SetList, so the shared chat list in
 * DataManager is sorted before grid cells are built from it. onChangeInput trims the input field
 * to a weighted length limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuild_Chat : MonoBehaviour
{
	public UIReuseGrid		m_Grid_Chat			= null;
	public UIPanel			m_ScrollView		= null;
	public UILabel			m_Label_Notice		= null;			// 길드 공지
	public UIInput			m_Input_Chat		= null;

	public void ResetPos()
	{
		if( this.m_ScrollView == null )
			return;

		// 스프링 패널이 있다면 반발력 0
		SpringPanel spring = this.m_ScrollView.GetComponent<SpringPanel>();
		if( spring != null )
		{
			// Zero strength stops the spring from pulling the panel away from the position set
			// below.
			spring.strength = 0f;
		}

        // LogData 정렬
        DataManager.Instance.m_RecvGuildData.m_ListGuildChat.Sort( new Sort.Sort_GuildChatInfo() );

		// The scroll offset grows by 100 units per chat entry. With 30 entries the panel y becomes
		// 3000 and the clip offset y becomes -3000; these opposite values shift the content while
		// the clip region stays where it is.
		int value = DataManager.Instance.m_RecvGuildData.m_ListGuildChat.Count * 100; 
		this.m_ScrollView.transform.localPosition	= new Vector3( 0f, value, 0f );
		this.m_ScrollView.clipOffset				= new Vector2( 0f, value * -1 );
	}

	public void SetData()
	{
		this.m_Label_Notice.text = string.Format( LocalizationManager.Instance.GetTextValue( 2650 ), DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice );
		this.m_Input_Chat.value = string.Empty;
		this.ResetPos();
		this.SetList();
	}

	public void RefreshData()
	{
		this.ResetPos();
		this.SetList();
	}

	private void SetList()
	{
		this.m_Grid_Chat.ClearItem(false);
		for( int i = 0; i < DataManager.Instance.m_RecvGuildData.m_ListGuildChat.Count; i++ )
		{
			// Cell index i follows the order that ResetPos sorted the list into.
			UIListItem_GuildChatCellData cell = new UIListItem_GuildChatCellData(i, DataManager.Instance.m_RecvGuildData.m_ListGuildChat[i]);
			this.m_Grid_Chat.AddItem(cell, false);
		}
		this.m_Grid_Chat.UpdateAllCellData();
	}

    private void ResetList()
    { 
    }

	private void TestList()
    {
        if (DataManager.Instance.m_RecvGuildData.m_ListGuildChat.Count > 0)
            return;

        List<RecvGuildChatInfo> listTemp = new List<RecvGuildChatInfo>();
		for( int i = 0 ; i < 30 ; ++i )
		{
            RecvGuildChatInfo info = new RecvGuildChatInfo( 0, "테스트 길드원 " + ( i + 1 ), "테스트 길드 채팅 " + (i + 1), 0 );
			listTemp.Add( info );
		}

        DataManager.Instance.m_RecvGuildData.SetData_GuildChat(listTemp);
    }

	public void OnButton_Refresh()
	{
		WebPacketManager.Instance.Send_Packet_Guild_Log( DataManager.Instance.m_RecvUserData.m_Guild_ID, string.Empty );
	}

	public void OnButton_Chat()
	{
		SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_Touch );

        string strName = DataManager.Instance.m_RecvUserData.m_strUserName;
		string strMsg = m_Input_Chat.value;

		// 채팅 메세지 값이 비어있을 때
        if (strMsg == string.Empty)
            return;

        //채팅 전송
        WebPacketManager.Instance.Send_Packet_Guild_Log(DataManager.Instance.m_RecvUserData.m_Guild_ID, strMsg);

        m_Input_Chat.value = string.Empty;

        this.RefreshData();
	}

	public void onChangeInput( UIInput input )
	{
		string value = input.value;
		string vResult = "";
		int vLength = 0;
		
		// Characters in 44032..55215 weigh two units and all others weigh one. A character is kept
		// only while the running total stays at or below 20, and since the total never falls,
		// nothing after the first overflow is kept. For example, ten ASCII characters followed by
		// six in that range total 22, so the sixth of those is dropped.
		for( int i = 0 ; i < value.Length ; ++i )
		{
			// 한글
			if( value[i] >= 44032 && value[i] <= 55215 )
			{
				vLength += 2;
			}
			else
			{
				vLength++;
			}
			
			if( vLength <= 20 )
			{
				vResult += value[i];
			}
		}
		
		input.value = vResult;
	}
}
