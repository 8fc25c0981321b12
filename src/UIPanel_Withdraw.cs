/*
 * Shows long term texts in a scrolling label. SetWithdraw and SetPolicy set the title and join
 * every Term-type string whose key falls in a fixed range. OnEnable and OnInvalidate reset the
 * scroll and clear both labels, so one of the Set methods has to run after the panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class UIPanel_Withdraw : UI_Panel
{
	public UIPanel m_ScrollView;
	private bool					m_isInvalidateState;

	public UILabel m_Label_Title;
	public UILabel label;

	// 트윈
	public TweenScale				m_TweenScale_BG;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
    
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		RefreshSetting();
		StartAnimation();
	}

	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play();
	}

	public void ResetDescPos()
	{
		if (m_ScrollView == null)
		{
			return;
		}

		SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.strength = 0;
		}

		m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_ScrollView.clipOffset = new Vector2(0f, 0f);
	}

	private void RefreshSetting()
	{
		ResetDescPos();
		m_Label_Title.text = string.Empty;
		label.text = string.Empty;
	}

	public void SetWithdraw()
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue(9910300);
		if (label != null)
		{
			Dictionary<long, LanguageString> list = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.Term);
			if (list != null)
			{
				string str = string.Empty;
				foreach(KeyValuePair<long, LanguageString> data in list)
				{
					// Keys 9954000 to 9954023 are included at both ends, with one name per line.
					// The lines follow the dictionary's enumeration order, not key order.
					if (data.Key >= 9954000 && data.Key <= 9954023) // 이용약관 코드
					{
						str += string.Format("{0}\n", data.Value.name);
					}
				}
				label.text = str;
			}
		}
	}

	public void SetPolicy()
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue(9952000, LanguageDefine.Type.Term, LanguageDefine.StringType.name);
		if (label != null)
		{
			Dictionary<long, LanguageString> list = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.Term);
			if (list != null)
			{
				string str = string.Empty;
				foreach (KeyValuePair<long, LanguageString> data in list)
				{
					// Same joining rule as SetWithdraw, here over keys 9953000 to 9953067
					// inclusive.
					if (data.Key >= 9953000 && data.Key <= 9953067) // 이용약관 코드
					{
						str += string.Format("{0}\n", data.Value.name);
					}
				}
				label.text = str;
			}
		}
	}

	/// <summary>
	/// Plays the cancel sound and then hides the panel.
	/// </summary>
	public override void OnButtonClose()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
		SetVisible(false);
	}
}
