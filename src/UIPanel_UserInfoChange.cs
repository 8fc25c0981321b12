/*
 * Shows the current user's picture, nation, name, PVP grade icon and win points, all read from
 * DataManager, and opens the panels that change name, picture or nation. Showing the panel
 * invalidates it and replays the scale tween; OnInvalidate rebuilds the labels only while the
 * panel is visible.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_UserInfoChange : UI_Panel
{
	public UISprite m_Sprite_Picture;	// 프로필 사진
	public UISprite m_Sprite_Nation;	// 국가 사진
	public UILabel m_Label_Name;		// 유저 이름
	public UISprite m_Sprite_PVPGrade;	// 계급 사진
	public UILabel m_Label_PVPGrade;	//	계급 포인트

	// 트윈
	public TweenScale               m_TweenScale_BG;


	private bool					m_isInvalidateState;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0f, 0f);
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		// Invalidation while hidden changes nothing on screen; the next OnEnable refreshes the
		// labels anyway.
		if (IsVisible())
		{
			RefreshSetting();
		}
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate();

		StartAnimation();
	}

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play();
    }

    public void RefreshSetting()
	{
		m_Sprite_Picture.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
		m_Sprite_Nation.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_RecvUserData.m_nIconNation);
		m_Label_Name.text = DataManager.Instance.m_RecvUserData.m_strUserName; 

		int nClass = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
        if (m_Label_PVPGrade != null)
        {
            m_Label_PVPGrade.text = DataManager.Instance.m_RecvUserData.m_nWinPoint.ToString();
        }
        // Sprite names count from 1, so grade 0 uses "Challenge_Class_1" and grade 2 uses
        // "Challenge_Class_3".
        m_Sprite_PVPGrade.spriteName = string.Format("Challenge_Class_{0}", nClass + 1);
	}

	public void Refresh()
	{
		RefreshSetting();
	}

	public void OnButon_ChangeName()
	{
        UI.SetVisiblePanel<UIPanel_SetUserName>(true, null);
	}

	public void OnButton_ChangeProfile()
	{
        UI.SetVisiblePanel<UIPanel_UserProfileChange>(true, null);
	}

	public void OnButton_ChangeNation()
	{
       // The shared world panel is switched into nation mode through SetData_Nation once it is
       // available.
       UI.SetVisiblePanel<UIPanel_UserInfoWorld>(true, delegate(UIPanel_UserInfoWorld panel)
       {
           if (panel != null)
           {
               panel.SetData_Nation();
           }
       });
	}
}
