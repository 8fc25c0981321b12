/*
 * Shows a short notice that closes itself. Every SetMessage overload replays the fade and scale
 * tweens, sets the position, sizes the background to the text length and schedules OnButton_Close.
 * Any earlier timer is cancelled first, so a new message restarts the countdown instead of being
 * closed by the old one. The default delay is m_DelayTime, 1.5 seconds.
 */
using UnityEngine;

using UnityEngine.Events;

public class UIPanel_ToastNotice : UI_Panel
{
	public UISprite m_Sprite_BG;
	public UILabel m_Label_Message;
	public Transform	m_Transform_Pos;
	public TweenAlpha	m_TweenAlpha_BG;
	public TweenScale	m_TweenScale_BG;
	public TweenAlpha	m_TweenAlpha_Label;
		
	private float m_DelayTime = 1.5f;
	
	protected override void OnAwake(){
		UI.AddPanel(this);
		EnableFade(0.2f);
	}
	
	/// <summary>
	/// The background fades from 0 to 1 and scales over 0.2 seconds. The label fades over 0.3
	/// seconds starting at 0.15, so the text arrives after the box. Each tween is reset first so a
	/// reused panel replays from the start.
	/// </summary>
	private void SetAnimation(){
		m_TweenAlpha_BG.from	= 0;
		m_TweenAlpha_BG.to		= 1;
		m_TweenAlpha_BG.duration= 0.2f;
		m_TweenAlpha_BG.delay	= 0;
		m_TweenAlpha_BG.ResetToBeginning();
		m_TweenAlpha_BG.PlayForward();
		
		m_TweenScale_BG.duration= 0.2f;
		m_TweenScale_BG.delay	= 0;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.PlayForward();
		
		m_TweenAlpha_Label.duration= 0.3f;
		m_TweenAlpha_Label.delay	= 0.15f;
		m_TweenAlpha_Label.ResetToBeginning();
		m_TweenAlpha_Label.PlayForward();
	}
	
	public void SetMessage(int message_key){
		SetAnimation();
		
		string message = LocalizationManager.Instance.GetTextValue(message_key);
		// Invoke finds the method by its name string, so this text must keep matching
		// OnButton_Close.
		CancelInvoke("OnButton_Close");
		Invoke("OnButton_Close", m_DelayTime);

		m_Transform_Pos.localPosition = Vector3.zero;
		// Text under 30 characters uses fixed widths of 600, with 650 for the background. Longer
		// text gets 20 per character, capped at 1000, and the background is 50 wider. For example,
		// 40 characters give 800 and 850; 60 characters give 1200, capped to 1000 and 1050.
		if(message.Length < 30)
		{
			m_Sprite_BG.width = 650;
			m_Label_Message.width = 600;
		}
		else{
			int more = message.Length * 20;
			if(more > 1000)
			{
				more = 1000;
			}
			m_Sprite_BG.width = more + 50;
			m_Label_Message.width = more;
		}
		m_Label_Message.text = message;
	}
	
	public void SetMessage(string message){
		SetAnimation();
		
		m_Transform_Pos.localPosition = Vector3.zero;
		m_Label_Message.text = message;
		CancelInvoke("OnButton_Close");
		Invoke("OnButton_Close", m_DelayTime);
		if(message.Length < 30)
		{
			m_Sprite_BG.width = 650;
			m_Label_Message.width = 600;
		}
		else{
			int more = message.Length * 20;
			if(more > 1000)
			{
				more = 1000;
			}
			m_Sprite_BG.width = more + 50;
			m_Label_Message.width = more;
		}
		
	}

	public void SetMessage(string message, float delay){
		SetAnimation();
		m_Transform_Pos.localPosition = Vector3.zero;
		m_Label_Message.text = message;
		CancelInvoke("OnButton_Close");
		// Same as the string overload, but closes after the caller's delay.
		Invoke("OnButton_Close", delay);
		if(message.Length < 30)
		{
			m_Sprite_BG.width = 650;
			m_Label_Message.width = 600;
		}
		else{
			int more = message.Length * 20;
			if(more > 1000)
			{
				more = 1000;
			}
			m_Sprite_BG.width = more + 50;
			m_Label_Message.width = more;
		}
	}

	public void SetMessage(int message_key, Vector3 pos)
	{
		SetAnimation();
		
		// The overloads without a position reset it to zero, so an earlier custom position does
		// not carry over.
		m_Transform_Pos.localPosition = pos;
		string message = LocalizationManager.Instance.GetTextValue(message_key);
		CancelInvoke("OnButton_Close");
		Invoke("OnButton_Close", m_DelayTime);
		
		if(message.Length < 30)
		{
			m_Sprite_BG.width = 650;
			m_Label_Message.width = 600;
		}
		else{
			int more = message.Length * 20;
			if(more > 1000)
			{
				more = 1000;
			}
			m_Sprite_BG.width = more + 50;
			m_Label_Message.width = more;
		}
		m_Label_Message.text = message;
		
	}
	
	public void SetMessage(string message, Vector3 pos)
	{
		SetAnimation();
		
		m_Transform_Pos.localPosition = pos;
		m_Label_Message.text = message;
		CancelInvoke("OnButton_Close");
		Invoke("OnButton_Close", m_DelayTime);
		if(message.Length < 30)
		{
			m_Sprite_BG.width = 650;
			m_Label_Message.width = 600;
		}
		else{
			int more = message.Length * 20;
			if(more > 1000)
			{
				more = 1000;
			}
			m_Sprite_BG.width = more + 50;
			m_Label_Message.width = more;
		}
	}
	
	public void OnButton_Close(){
		SetVisible(false);
	}
}
