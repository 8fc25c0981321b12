/*
 * Turns a guild log entry or plain values into a chat line with the sender's picture, name, text
 * and a UTC send time, and formats how long ago it was sent against the server clock. Picture and
 * name come from the guild member list when the sender is found there.
 */
using System;

public class RecvGuildChatInfo
{
	public long m_Tick {get; private set;}
	public DateTime m_Time {get; private set;}
	public int m_Type {get; private set;}
	public string m_Chat {get; private set;}
	public long m_User_ID {get; private set;}
	public int m_Pic {get; private set;}
	public string m_Name {get; private set;}
	
	public RecvGuildChatInfo(GuildLog info)
	{
		m_Tick = info.t;
		m_Type = info.y;
		m_Chat = info.p;
		m_User_ID = info.u;
		RecvGuildUserInfo guildMemInfo = DataManager.Instance.m_RecvGuildData.GetData_GuildMember(m_User_ID);
		// A sender not found keeps m_Pic 0 and m_Name null.
		if (guildMemInfo != null)
		{
			m_Pic = guildMemInfo.m_User_Pic;
			m_Name = guildMemInfo.m_User_Name;
		}
		SetTime(info.t);		
	}

	/// <summary>
	/// Type, user ID and tick keep their defaults here.
	/// </summary>
	public RecvGuildChatInfo(int pic, string name, string chat, int time)
	{
		m_Pic = pic;
		m_Name = name;
		m_Chat = chat;
		SetTime( time);
	}	
	
	public void SetTime(int tick)
	{
		// The tick is Unix seconds, converted to a UTC DateTime.
		m_Time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(tick);
	}

	public string GetTime()
	{
		// Elapsed time on the server clock; only the largest nonzero unit is shown.
		TimeSpan timeSpan = DataManager.Instance.m_RecvSystemData.GetEpochtime() - m_Time;
		

		string text = string.Empty;
		// A span of 1 day 5 hours shows the day text with 1, 3 hours shows the hour text with 3,
		// and anything under an hour shows minutes, possibly 0.
		if (timeSpan.Days > 0)
		{
			text = string.Format(LocalizationManager.Instance.GetTextValue(2652, LanguageDefine.Type.Common, LanguageDefine.StringType.name), timeSpan.Days);
		}
		else if (timeSpan.Hours > 0)
		{
			text = string.Format(LocalizationManager.Instance.GetTextValue(2653, LanguageDefine.Type.Common, LanguageDefine.StringType.name), timeSpan.Hours);
		}
		else
		{
			text = string.Format(LocalizationManager.Instance.GetTextValue(2654, LanguageDefine.Type.Common, LanguageDefine.StringType.name), timeSpan.Minutes);
		}

		return text;
	}
}
