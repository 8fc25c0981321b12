/*
 * Generic dialog panel: SetMessage or SetMessageReset fills the labels, picks the one-button or
 * two-button group and stores a callback, and MessageBoxInfo bundles the same four values.
 * OnButton_OK and OnButton_NO call that callback once, with true or false, then ask UI to close
 * the box. OnButton_Close turns a background tap into one of them when that is allowed. Each
 * enable hides the AI reset group, shows the plain message label and replays the scale tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageBoxInfo
{
	public string title;
	public string message;
	public bool singleButton;
	public UnityEngine.Events.UnityAction<bool> callback;

	public MessageBoxInfo(string t, string m, bool s, UnityEngine.Events.UnityAction<bool> c)
	{
		title = t;		message = m;		singleButton = s;		callback = c;
	}
}

public class UIPanel_Message : UI_Panel
{
	public UILabel m_Label_Title;
	public UILabel m_Label_Message;
	public GameObject m_Group_SingleButton;
	public GameObject m_Group_CoupleButton;
	public TweenScale m_TweenScale_BG;

	/// <summary>
	/// Held until a button fires it, then cleared, so a second click or background tap cannot fire
	/// it again.
	/// </summary>
	private UnityEngine.Events.UnityAction<bool> m_Callback;

	//================= AI 리셋 팝업창 추가 
	public GameObject m_Group_AiReset;
	public UILabel m_Label_Message2;
	public UISprite[] m_Sprite_Hero;
	public GameObject[] m_Group_Ing;

	private bool m_BackGround_Click = true;
	//=======================================

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		// During a tutorial or an Expansion step the fade is skipped; with no TutorialManager the
		// fade is enabled.
		if (TutorialManager.Get () != null) {
			if (TutorialManager.Get ().isPlay () || TutorialManager.Get ().Expansion() ) {
			} else {
				EnableFade (0.2f, 0f);
			}
		} else {
			EnableFade (0.2f, 0f);
		}

		// Inside the in-game main mode UI clone the panel starts hidden.
		if (gameObject.transform.parent.name.Equals("UI_InGame_Main_Mode1(Clone)"))
		{
			gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{

	}

	void OnEnable()
	{
		if (m_Group_AiReset != null) {
			m_Group_AiReset.SetActive (false);
		}
		m_Label_Message.gameObject.SetActive (true);
		StartAnimation();
	}

	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}

	public void SetMessage(string title, string message, bool singleButton=true, UnityEngine.Events.UnityAction<bool> callback=null)
	{
		// 기본 세팅
		m_Label_Title.text = title;
		m_Label_Message.text = message;
		// Every setup resets background-tap closing to allowed, so SetBoxBackGround only takes
		// effect when called after SetMessage or SetMessageReset.
		m_BackGround_Click = true;

		// Message Type
		if (singleButton)
		{
			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}
		else
		{
			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}

		// Message CallBack
		m_Callback = callback;
	}

	public void SetMessageReset(string title, string message, List<int> uh, List<bool> ing, UnityEngine.Events.UnityAction<bool> callback=null)
	{
		// 기본 세팅
		m_Label_Title.text = title;
		m_Label_Message.gameObject.SetActive (false);

		if (m_Group_AiReset != null) {
			m_Group_AiReset.SetActive (true);
		}
		m_Label_Message2.text = message;

		// uh.Count drives the loop, so ing, m_Sprite_Hero and m_Group_Ing each need at least that
		// many entries or indexing throws.
		for (int i = 0; i < uh.Count; i++) {
			m_Sprite_Hero [i].spriteName = CommonDefine.UI.GetHeroModel_HeroCode (uh [i]);
			m_Group_Ing [i].SetActive (ing [i]);
		}
		
		m_BackGround_Click = true;

		// Message Type
		m_Group_SingleButton.SetActive(true);
		m_Group_CoupleButton.SetActive(false);
		

		// Message CallBack
		m_Callback = callback;
	}


	public void SetBoxBackGround(bool state)
	{
		m_BackGround_Click = state;
	}

	
	public void OnButton_OK()
	{
		if (m_Callback != null)
		{
			m_Callback.Invoke(true);
			m_Callback = null;
		}

		UI.OnClose_MessageBox(false);
	}

	public void OnButton_NO()
	{
		if (m_Callback != null)
		{
			m_Callback.Invoke(false);
			m_Callback = null;
		}

		UI.OnClose_MessageBox(true);
	}
	
	public void OnButton_Close()
	{
		if (m_BackGround_Click) {
			// A background tap acts like the only choice on screen: OK in single-button mode,
			// otherwise NO.
			if (m_Group_SingleButton.activeSelf) {
				OnButton_OK ();
			} else {
				OnButton_NO ();
			}
		}
	}
}
