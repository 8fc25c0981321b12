/*
 * Drives the settings window, which has game option, notification, account and language groups and
 * shows one tab group at a time. Each toggle flips a pair of on/off objects and writes the
 * matching OptionManager value, and the notification toggles also push the config to the server.
 * Account linking runs as a chain. A confirmed ON button starts the platform manager's login,
 * which reports to an AuthCallBack method. That method records the platform code and id and sends
 * TrySocial, and Recv_Callback then forwards a status with ConnectSocial. Unlinking clears every
 * stored account id, logs out of the platform and reloads the login scene.
 */
using UnityEngine;
using System;

public class UIPanel_Setting : UI_Panel 
{
    public UIReuseGrid m_Language_Grid;
    public UIGrid m_Grid_Account;

    /// <summary>
    /// SetAccount moves the visible account rows under this parent and the hidden Game Center row
    /// under m_Transform_Account_Temp.
    /// </summary>
    public Transform m_Transform_Account_Use;
    public Transform m_Transform_Account_Temp;

    public GameObject m_Group_Facebook = null;
    public GameObject m_Group_Google = null;
    public GameObject m_Group_GameCenter = null;
    public GameObject m_Group_Coupon = null;
    
    public GameObject m_Group_Game = null;
    public GameObject m_Group_Notice = null;
    public GameObject m_Group_Account = null;
    public GameObject m_Group_Language = null;
    
    public GameObject m_Game_BGM_On = null;
    public GameObject m_Game_BGM_Off = null;
    public GameObject m_Game_Effect_On = null;
    public GameObject m_Game_Effect_Off = null;
    public GameObject m_Game_Vibration_On = null;
    public GameObject m_Game_Vibration_Off = null;   
    public GameObject m_Game_BattleCamera_On = null;
    public GameObject m_Game_BattleCamera_Off = null;

    public UILabel m_Game_Label_Language = null;
    
    public GameObject m_Notice_Push_On = null;
    public GameObject m_Notice_Push_Off = null;
    public GameObject m_Notice_Receive_On = null;
    public GameObject m_Notice_Receive_Off = null;
    
    public GameObject m_Account_Facebook = null;
    public GameObject m_Account_Goolge = null;
    public GameObject m_Account_GameCenter = null;
    public GameObject m_Account_Guest = null;

    public UILabel m_Account_Version = null;

    /// <summary>
    /// Code of the linked account as SetAccount finds it: 0 for none or guest, 10 for Facebook, 20
    /// for Google, 30 for Game Center.
    /// </summary>
    public int m_CurrnetPlatformType = 0;
    /// <summary>
    /// Code and id from the latest successful AuthCallBack. Recv_Callback sends them on, and
    /// SetOtherLogOut and SetCurrentLogOut branch on the code.
    /// </summary>
    public int m_CheckPlatformType = 0;
    public string m_CheckPlatformPid = string.Empty;

    /// <summary>
    /// Status last passed to Recv_Callback and reused by the three per-platform Recv_Callback
    /// methods. SetAccount resets it to 0.
    /// </summary>
    private int m_TrySocialStatus = 0;
    
    public TweenScale m_TweenScale_BG = null;
    public TweenScale m_TweenScale_Language_BG = null;
    
    private bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
		UI.AddPanel (this);
		this.EnableFade (0.2f);

        // The version label gets two localized format lines, one filled with the client version
        // and one with the user's id, joined by a line break.
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

        string sVer = OptionManager.ClientVersion;
        strBuilder.AppendFormat(LocalizationManager.Instance.GetTextValue(843, LanguageDefine.Type.Common, LanguageDefine.StringType.name), sVer);
        strBuilder.AppendLine();
        strBuilder.AppendFormat(LocalizationManager.Instance.GetTextValue(844, LanguageDefine.Type.Common, LanguageDefine.StringType.name), DataManager.Instance.m_RecvUserData.m_ID);
        m_Account_Version.text = strBuilder.ToString();
    }
 
	protected override void OnInvalidate ()
	{
        m_isInvalidateState = true;
        // Only the game tab is refreshed here. The notice and account tabs reload their values
        // when their tab button is pressed.
        if (this.IsVisible())
        { 
			RefreshSetting();
        }
    }

    void OnEnable()
    {
        m_isInvalidateState = false;

        // Each opening starts on the game tab with the language list closed.
        m_Group_Game.SetActive(true);
        m_Group_Notice.SetActive(false);
        m_Group_Account.SetActive(false);
        m_Group_Language.SetActive(false);
        Invalidate();
        StartAnimation();
    }
	public void StartAnimation()
	{		
		this.m_TweenScale_BG.enabled = true;
		this.m_TweenScale_BG.ResetToBeginning();
		this.m_TweenScale_BG.Play(true);
	}
	private void RefreshSetting()
	{
		SetGame();
	}

	private void SetGame()
	{
		// Any volume above 0 counts as on, so a volume of 0.5 or 1 shows the same on state.
		if(OptionManager.BGM_Volume > 0)
		{
			m_Game_BGM_On.SetActive(true);
			m_Game_BGM_Off.SetActive(false);
		}
		else
		{
			m_Game_BGM_On.SetActive(false);
			m_Game_BGM_Off.SetActive(true);
		}
		
		if(OptionManager.Effect_Volume > 0)
		{
			m_Game_Effect_On.SetActive(true);
			m_Game_Effect_Off.SetActive(false);
		}
		else
		{
			m_Game_Effect_On.SetActive(false);
			m_Game_Effect_Off.SetActive(true);
		}

		if(OptionManager.Vibration)
		{
			m_Game_Vibration_On.SetActive(true);
			m_Game_Vibration_Off.SetActive(false);
		}
		else
		{
			m_Game_Vibration_On.SetActive(false);
			m_Game_Vibration_Off.SetActive(true);
		}

		m_Game_BattleCamera_On.SetActive(OptionManager.BattleCamera);
		m_Game_BattleCamera_Off.SetActive(!OptionManager.BattleCamera);
        
        // Language names are localized text keys offset from 30000 by the OptionManager.Language
        // value, the same formula ChangeLanguage uses.
        int nTextKey = 30000 + OptionManager.Language;
        m_Game_Label_Language.text = LocalizationManager.Instance.GetTextValue(nTextKey, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
    }

	private void SetNotice()
	{
		// Push and Receive are stored as ints. Only 1 shows as on, and any other value shows off.
		if(OptionManager.Push == 1)
		{
			m_Notice_Push_On.SetActive(true);
			m_Notice_Push_Off.SetActive(false);
		}
		else
		{
			m_Notice_Push_On.SetActive(false);
			m_Notice_Push_Off.SetActive(true);
		}
		
		if(OptionManager.Receive == 1)
		{
			m_Notice_Receive_On.SetActive(true);
			m_Notice_Receive_Off.SetActive(false);
		}
		else
		{
			m_Notice_Receive_On.SetActive(false);
			m_Notice_Receive_Off.SetActive(true);
		}
	}

	private void SetAccount()
	{
		// All link state is reset here, so a check started before the tab was reopened is
		// forgotten.
		m_CurrnetPlatformType = 0;
		m_CheckPlatformType  = 0;
		m_CheckPlatformPid = string.Empty;
		m_TrySocialStatus = 0;

        // Facebook, Google and coupon rows are shown and moved under the visible parent, while the
        // Game Center row is hidden and parked under the holding parent. Any row left unassigned
        // is skipped.
        if ( m_Group_Facebook != null )
        {
            m_Group_Facebook.SetActive(true);
            m_Group_Facebook.transform.parent = m_Transform_Account_Use;
        }

        if (m_Group_Google != null)
        {
            m_Group_Google.SetActive(true);
            m_Group_Google.transform.parent = m_Transform_Account_Use;
        }

        if (m_Group_GameCenter != null)
        {
            m_Group_GameCenter.SetActive(false);
            m_Group_GameCenter.transform.parent = m_Transform_Account_Temp;
        }

        if ( m_Group_Coupon != null )
        {
            m_Group_Coupon.SetActive( true );            
            m_Group_Coupon.transform.parent = m_Transform_Account_Use;
        }
		m_Grid_Account.enabled = true;
        
		// Each later check overwrites m_CurrnetPlatformType, so with several ids stored the last
		// one wins. With Facebook and Google both stored it ends as 20, and any stored Game Center
		// id makes it 30.
		bool isUserExist = false;
		if( OptionManager.Account_Facebook.Equals(string.Empty) )
		{	
			m_Account_Facebook.SetActive(false);
		}
		else
		{
			isUserExist = true;
			m_Account_Facebook.SetActive(true);
			m_CurrnetPlatformType = 10;
		}
	
		if( OptionManager.Account_Google.Equals(string.Empty) )
		{	
			m_Account_Goolge.SetActive(false);
		}
		else
		{
			isUserExist = true;
			m_Account_Goolge.SetActive(true);
			m_CurrnetPlatformType = 20;
		}
		
		if( OptionManager.Account_GameCenter.Equals(string.Empty) )
		{	
			m_Account_GameCenter.SetActive(false);
		}
		else
		{
			isUserExist = true;
			m_Account_GameCenter.SetActive(true);
			m_CurrnetPlatformType = 30;
		}
		
		if(isUserExist)
		{
			m_Account_Guest.SetActive(false);
		}
		else
		{
			m_Account_Guest.SetActive(true);
			m_CurrnetPlatformType = 0;
		}

		// The login data's platform list can switch markers back on. Type 1 shows the guest marker
		// even when an account is linked, 10 and 20 only when that account id is also stored
		// locally, and 30 regardless.
		for(int i=0; i<DataManager.Instance.m_RecvLoginData.m_nPlatformTypes.Count; ++i)
		{
			if ( DataManager.Instance.m_RecvLoginData.m_nPlatformTypes[ i ] == 1 )
			{	
				m_Account_Guest.SetActive( true );
			}
			else if ( DataManager.Instance.m_RecvLoginData.m_nPlatformTypes[ i ] == 10 )
			{
				if( OptionManager.Account_Facebook.Equals(string.Empty) == false )
				{	
					m_Account_Facebook.SetActive( true );
				}
			}
			else if ( DataManager.Instance.m_RecvLoginData.m_nPlatformTypes[ i ] == 20 )
			{
				if( OptionManager.Account_Google.Equals(string.Empty) == false )
				{	
					m_Account_Goolge.SetActive( true );
				}
			}
			else if ( DataManager.Instance.m_RecvLoginData.m_nPlatformTypes[ i ] == 30 )
			{
				m_Account_GameCenter.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Logs out of the platform named by m_CheckPlatformType, the one just reported by an
	/// AuthCallBack. Code 0 or any other value does nothing.
	/// </summary>
	public void SetOtherLogOut()
	{
		if(m_CheckPlatformType.Equals(10))
		{
			if(FaceBookManager.Get() != null)
			{
				FaceBookManager.Get().LogOut();
			}
		}
		else if(m_CheckPlatformType.Equals(20))
		{
			if(GooglePlayManager.Get() != null)
			{
				GooglePlayManager.Get().LogOut();
			}
		}
		else if(m_CheckPlatformType.Equals(30))
		{
			if(GameCenterManager.Get() != null)
			{
				GameCenterManager.Get().LogOut();
			}
		}
	}

	/// <summary>
	/// Stores the checked id in the account field for its platform, and in the guest field for any
	/// code other than 10, 20 or 30. Then it logs out the currently linked platform and clears its
	/// field, but only when that platform's manager exists.
	/// </summary>
	public void SetCurrentLogOut()
	{
		if(m_CheckPlatformType.Equals(10))
		{
			OptionManager.Account_Facebook = m_CheckPlatformPid;
		}
		else if(m_CheckPlatformType.Equals(20))
		{
			OptionManager.Account_Google = m_CheckPlatformPid;
		}
		else if(m_CheckPlatformType.Equals(30))
		{
			OptionManager.Account_GameCenter = m_CheckPlatformPid;
		}
		else
		{
			OptionManager.Account_Guest = m_CheckPlatformPid;
		}
		
		if(m_CurrnetPlatformType.Equals(10))
		{
			if(FaceBookManager.Get() != null)
			{
				FaceBookManager.Get().LogOut();
				OptionManager.Account_Facebook = string.Empty;
			}
		}
		else if(m_CurrnetPlatformType.Equals(20))
		{
			if(GooglePlayManager.Get() != null)
			{
				GooglePlayManager.Get().LogOut();
				OptionManager.Account_Google = string.Empty;
			}
		}
		else if(m_CurrnetPlatformType.Equals(30))
		{
			if(GameCenterManager.Get() != null)
			{
				GameCenterManager.Get().LogOut();
				OptionManager.Account_GameCenter = string.Empty;
			}
		}

        // 로그아웃시 타이틀 신으로 이동
        UI.OpenMessageBox(10000, 
                          20092,
                          true,
                          false,
                          (bool state) =>
                          {
                              // Only a confirming answer loads the login scene. Declining leaves
                              // the player here with the account fields already rewritten above.
                              if (state)
                              {
                                  UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
                              }
                          });
	}
	
	// 설정창 관련
	public void OnButton_Close()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
        // While the language list is open, close shuts only that list, so a second press is needed
        // to close the panel.
        if (this.m_Group_Language.activeSelf)
        {
            OnButton_Language_OFF();
        }
        else
        {
            this.OnButtonClose();
        }
	}
	
	
	/// <summary>
	/// Each tab button shows exactly one of the four groups and reloads that group's values.
	/// </summary>
	public void OnButton_Tab_Game()
	{
		m_Group_Game.SetActive(true);
		m_Group_Notice.SetActive(false);
		m_Group_Account.SetActive(false);
		m_Group_Language.SetActive(false);
		SetGame();
	}
	
	public void OnButton_Tab_Notice()
	{
		m_Group_Game.SetActive(false);
		m_Group_Notice.SetActive(true);
		m_Group_Account.SetActive(false);
		m_Group_Language.SetActive(false);
		SetNotice();
	}
	
	public void OnButton_Tab_Account()
	{
		m_Group_Game.SetActive(false);
		m_Group_Notice.SetActive(false);
		m_Group_Account.SetActive(true);
		m_Group_Language.SetActive(false);
		SetAccount();
	}
	
	public void OnButton_BGM_ON()
	{
		// Each ON/OFF handler acts only when the opposite state is showing, so repeated presses
		// neither rewrite the option nor restart the music.
		if(m_Game_BGM_Off.activeSelf)
		{
			m_Game_BGM_On.SetActive(true);
			m_Game_BGM_Off.SetActive(false);
			// Turning music on always sets 0.5 and restarts the lobby track. The volume used
			// before it was turned off is not kept.
			OptionManager.BGM_Volume = 0.5f;
			SoundManager.Get ().PlayBGM (SSGBGMType.Lobby, true, true);	
		}
	}
	
	public void OnButton_BGM_OFF()
	{
		if(m_Game_BGM_On.activeSelf)
		{
			m_Game_BGM_On.SetActive(false);
			m_Game_BGM_Off.SetActive(true);
			OptionManager.BGM_Volume = 0;
            // Turning music off stops the current track at once, besides saving a volume of 0.
            SoundManager.Get().StopBGM();
        }
	}
	
	public void OnButton_Effect_ON()
	{
		if(m_Game_Effect_Off.activeSelf)
		{
			m_Game_Effect_On.SetActive(true);
			m_Game_Effect_Off.SetActive(false);
			OptionManager.Effect_Volume = 0.5f;			
		}
	}
	
	public void OnButton_Effect_OFF()
	{
		if(m_Game_Effect_On.activeSelf)
		{
			m_Game_Effect_On.SetActive(false);
			m_Game_Effect_Off.SetActive(true);
			OptionManager.Effect_Volume = 0;
		}
	}
	
	public void OnButton_Vibration_ON()
	{
		if(m_Game_Vibration_Off.activeSelf)
		{
			m_Game_Vibration_On.SetActive(true);
			m_Game_Vibration_Off.SetActive(false);
			OptionManager.Vibration = true;
		}
	}
	
	public void OnButton_Vibration_OFF()
	{
		if(m_Game_Vibration_On.activeSelf)
		{
			m_Game_Vibration_On.SetActive(false);
			m_Game_Vibration_Off.SetActive(true);
			OptionManager.Vibration = false;
		}
	}

    public void OnButton_BattleCamera_ON()
    {
        if (m_Game_BattleCamera_Off.activeSelf)
        {
            m_Game_BattleCamera_On.SetActive(true);
            m_Game_BattleCamera_Off.SetActive(false);
            OptionManager.BattleCamera = true;
        }
    }

    public void OnButton_BattleCamera_OFF()
    {
        if (m_Game_BattleCamera_On.activeSelf)
        {
            m_Game_BattleCamera_On.SetActive(false);
            m_Game_BattleCamera_Off.SetActive(true);
            OptionManager.BattleCamera = false;
        }
    }

    public void OnButton_Language_ON()
    {
        // The list is rebuilt on every opening, and the popup scale tween restarts like the main
        // panel's.
        this.m_Group_Language.SetActive(true);

        this.m_TweenScale_Language_BG.enabled = true;
        this.m_TweenScale_Language_BG.ResetToBeginning();
        this.m_TweenScale_Language_BG.Play(true);

        // Clearing first keeps entries from piling up across openings.
        m_Language_Grid.ClearItem(false);

        bool bLanguageEnable = false;
        int nItemIndex = 0;

        //우리나라말
        commonInfo ComData;
        // Common info rows 61 to 67 gate Korean, English, Japanese, Simplified Chinese,
        // Traditional Chinese, Vietnamese and Thai in that order. A language is listed when its
        // row is missing, or when the row exists with param 1. Any other param hides it.
        if (TableManager.Get().m_CommonInfoTable.GetData(61, out ComData))
        {
            if (ComData.param == 1)
            {
                // Marks the entry that matches the saved language as the current one.
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Korean);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Korean, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                // nItemIndex counts only listed entries, so indices stay contiguous. If English is
                // hidden, Japanese gets index 1.
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Korean);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Korean, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(62, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.English);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.English, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.English);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.English, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(63, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Japanese);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Japanese, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Japanese);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Japanese, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(64, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.ChineseSimplified);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.ChineseSimplified, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.ChineseSimplified);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.ChineseSimplified, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(65, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.ChineseTraditional);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.ChineseTraditional, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.ChineseTraditional);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.ChineseTraditional, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(66, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Vietnamese);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Vietnamese, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Vietnamese);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Vietnamese, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(67, out ComData))
        {
            if (ComData.param == 1)
            {
                bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Thai);
                UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Thai, bLanguageEnable);
                m_Language_Grid.AddItem(cellData, false);
                nItemIndex++;
            }
        }
        else
        {
            bLanguageEnable = OptionManager.Language.Equals((int)SystemLanguage.Thai);
            UIListItem_LanguageCellData cellData = new UIListItem_LanguageCellData(nItemIndex, SystemLanguage.Thai, bLanguageEnable);
            m_Language_Grid.AddItem(cellData, false);
            nItemIndex++;
        }

        // Cells are refreshed once, after all entries are added.
        m_Language_Grid.UpdateAllCellData();
    }

    public void OnButton_Language_OFF()
    {
        this.m_Group_Language.SetActive(false);
    }

    /// <summary>
    /// Closes the list, saves the chosen code as OptionManager.Language and relabels the game tab
    /// with the key 30000 plus that code.
    /// </summary>
    public void ChangeLanguage(int lang)
    {
        this.m_Group_Language.SetActive(false);
        OptionManager.Language = lang;
        int nTextKey = 30000 + lang;
        m_Game_Label_Language.text = LocalizationManager.Instance.GetTextValue(nTextKey, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
    }
	
	public void OnButton_Push_ON()
	{
		if(m_Notice_Push_Off.activeSelf)
		{
			m_Notice_Push_On.SetActive(true);
			m_Notice_Push_Off.SetActive(false);
			OptionManager.Push = 1;
			// Notification choices are sent to the server right after being saved locally, and
			// only when the state actually changes.
			WebPacketManager.Instance.Send_Packet_SetConfig();
		}
	}
	
	public void OnButton_Push_OFF()
	{
		if(m_Notice_Push_On.activeSelf)
		{
			m_Notice_Push_On.SetActive(false);
			m_Notice_Push_Off.SetActive(true);
			OptionManager.Push = 0;
			WebPacketManager.Instance.Send_Packet_SetConfig();
		}
	}
	
	public void OnButton_Receive_ON()
	{
		if(m_Notice_Receive_Off.activeSelf)
		{
			m_Notice_Receive_On.SetActive(true);
			m_Notice_Receive_Off.SetActive(false);
			OptionManager.Receive = 1;
			WebPacketManager.Instance.Send_Packet_SetConfig();
		}
	}
	
	public void OnButton_Receive_OFF()
	{
		if(m_Notice_Receive_On.activeSelf)
		{
			m_Notice_Receive_On.SetActive(false);
			m_Notice_Receive_Off.SetActive(true);
			OptionManager.Receive = 0;
			WebPacketManager.Instance.Send_Packet_SetConfig();
		}
	}
	
	public void AuthCallBack_Facebook(string result)
	{
		// Failure arrives as this literal string. Any other result is taken as the platform id and
		// starts the link check with the server.
		if(result.Equals("erro"))
		{	
			// Facebook and Google failures share one message, while Game Center uses its own.
			UI.OpenMessageBox(10001, 20091, true, false, null);			
		}
		else
		{	
			m_CheckPlatformType = 10;
			// The id is kept until the next successful callback or the next SetAccount.
			m_CheckPlatformPid = result;
			WebPacketManager.Instance.Send_Packet_TrySocial(m_CheckPlatformType, m_CheckPlatformPid);
		}
	}
	
	public void AuthCallBack_Google(string result)
	{
		if(result.Equals("erro"))
		{	
			UI.OpenMessageBox(10001, 20091, true, false, null);
		}
		else
		{	
			m_CheckPlatformType = 20;
			m_CheckPlatformPid = result;
			WebPacketManager.Instance.Send_Packet_TrySocial(m_CheckPlatformType, m_CheckPlatformPid);
		}
	}
	
	public void AuthCallBack_GameCenter(string result)
	{
		if(result.Equals("erro"))
		{	
			UI.OpenMessageBox(10001, 20090, true, false, null);
		}
		else
		{	
			m_CheckPlatformType = 30;
			m_CheckPlatformPid = result;
			WebPacketManager.Instance.Send_Packet_TrySocial(m_CheckPlatformType, m_CheckPlatformPid);
		}
	}
	
	public void Recv_Callback(int status)
	{
		// Keeps the status so the per-platform callbacks below can resend it, then asks the server
		// to connect the checked platform and id with that status.
		m_TrySocialStatus = status;
		WebPacketManager.Instance.Send_Packet_ConnectSocial(m_CheckPlatformType, m_CheckPlatformPid, m_TrySocialStatus);
	}
	
	/// <summary>
	/// Resends ConnectSocial for the stored Facebook id with the last status, or with 0 if
	/// SetAccount has reset it since.
	/// </summary>
	public void Recv_Callback_Facebook()
	{
		int type = 10;
		string pid = OptionManager.Account_Facebook;
		WebPacketManager.Instance.Send_Packet_ConnectSocial(type, pid, m_TrySocialStatus);
	}
	
	public void Recv_Callback_Google()
	{
		int type = 20;
		string pid = OptionManager.Account_Google;
		WebPacketManager.Instance.Send_Packet_ConnectSocial(type, pid, m_TrySocialStatus);
	}
	
	public void Recv_Callback_GameCenter()
	{
		int type = 30;
		string pid = OptionManager.Account_GameCenter;
		WebPacketManager.Instance.Send_Packet_ConnectSocial(type, pid, m_TrySocialStatus);
	}
	
	public void OnButton_GameCenter_ON()
	{
        // Login starts only after the player confirms and only when the manager exists. The result
        // arrives in AuthCallBack_GameCenter.
        UI.OpenMessageBox(10000,
                          20099,
                          false,
                          false,
                          (bool state) =>
                          {
                              if (state)
                              {
                                  if (GameCenterManager.Get() != null)
                                  {
                                      GameCenterManager.Get().LoginCall(new GameCenterManager.AuthCallBackLogin(this.AuthCallBack_GameCenter));
                                  }
                              }
                          });
	}
	
	/// <summary>
	/// Unlinks without a confirmation box. It clears all four stored account ids, logs out of Game
	/// Center and reloads the login scene.
	/// </summary>
	public void OnButton_GameCenter_OFF()
	{
		m_Account_Goolge.SetActive(false);
		
		OptionManager.Account_Guest = string.Empty;
		OptionManager.Account_Facebook = string.Empty;
		OptionManager.Account_GameCenter = string.Empty;
		OptionManager.Account_Google = string.Empty;
		
		if(GameCenterManager.Get() != null)
		{
			GameCenterManager.Get().LogOut();
		}

        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
    }

	public void OnButton_Google_ON()
	{
        UI.OpenMessageBox(10000,
                          20095,
                          false,
                          false,
                          (bool state) =>
                          {
                              if (state)
                              {
                                  if (GooglePlayManager.Get() != null)
                                  {
                                      GooglePlayManager.Get().LoginCall(new GooglePlayManager.AuthCallBackLogin(this.AuthCallBack_Google));
                                  }
                              }
                          });
	}
	
	public void OnButton_Google_OFF()
	{
        // After confirmation it clears all four stored ids, not only Google's, logs out of Google
        // and reloads the login scene so the player signs in again.
        UI.OpenMessageBox(10000,
                          20096,
                          false,
                          false,
                          (bool state) =>
                          {
                              if (state)
                              {
                                  m_Account_Goolge.SetActive(false);

                                  OptionManager.Account_Guest = string.Empty;
                                  OptionManager.Account_Facebook = string.Empty;
                                  OptionManager.Account_GameCenter = string.Empty;
                                  OptionManager.Account_Google = string.Empty;

                                  if (GooglePlayManager.Get() != null)
                                  {
                                      GooglePlayManager.Get().LogOut();
                                  }

                                  UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
                              }
                          });
	}
	
	public void OnButton_Facebook_ON()
	{
        UI.OpenMessageBox(10000,
                          20093,
                          false,
                          false,
                          (bool state) =>
                          {
                              if (state)
                              {
                                  if (FaceBookManager.Get() != null)
                                  {
                                      FaceBookManager.Get().LoginCall(new FaceBookManager.AuthCallBackLogin(this.AuthCallBack_Facebook));
                                  }
                              }
                          });
	}
	
	public void OnButton_Facebook_OFF()
	{
        // Follows the same steps as the Google unlink, logging out of Facebook instead.
        UI.OpenMessageBox(10000,
                          20094,
                          false,
                          false,
                          (bool state) =>
                          {
                              if (state)
                              {
                                  {
                                      OptionManager.Account_Guest = string.Empty;
                                      OptionManager.Account_Facebook = string.Empty;
                                      OptionManager.Account_GameCenter = string.Empty;
                                      OptionManager.Account_Google = string.Empty;

                                      if (FaceBookManager.Get() != null)
                                      {
                                          FaceBookManager.Get().LogOut();
                                      }

                                      UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
                                  }
                              }
                          });
	}
	
	////////////////
    // 인앱 구입
    public void OnButton_AddItem()
    {
        // Opens the purchase panel and hides this one, so the two are not shown together.
        UI.SetVisiblePanel<UIPanel_AddItem>( true );        
        this.SetVisible(false);
    }


    ////////////////
    // 1:1 문의
    public void OnButton_Inquiry()
	{
		string mailAddress = "support@mobile-game.example";			
		string strSubject =EscapeURL(LocalizationManager.Instance.GetTextValue(21500, LanguageDefine.Type.Common, LanguageDefine.StringType.name));			
		// The body lists session id, client version, user name, user id, device model and OS, then
		// a localized closing text. Subject and body are escaped before being joined into the
		// mailto link.
		string strContent =EscapeURL("SID : " + DataManager.Instance.m_RecvLoginData.m_strSessionID
                                         + "\nVer : " + OptionManager.ClientVersion
                                         + "\nNick : " + DataManager.Instance.m_RecvUserData.m_strUserName							
											+ "\nId : " + DataManager.Instance.m_RecvUserData.m_ID 
                                            + "\nDevice Model : " + SystemInfo.deviceModel
                                            + "\nDevice OS : " + SystemInfo.operatingSystem
                                            + "\n\n\n"+ LocalizationManager.Instance.GetTextValue(21501, LanguageDefine.Type.Common, LanguageDefine.StringType.name));

		Application.OpenURL("mailto:" + mailAddress + "?subject=" + strSubject + "&body="+strContent);
	}	
	
	private string EscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}	
	
	public void OnButton_Help()
	{
        UI.SetVisiblePanel<UIPanel_Help>(true);
    }

	public void OnButton_Help2()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
        // Opens the percent panel and, once it is available, asks it to show a fixed help entry.
        UI.SetVisiblePanel<UIPanel_Percent>(true,
                     (UIPanel_Percent panel) =>
                     {
                         if (panel != null)
                         {
                             panel.ViewHelp(9150011);
                         }
                     });       
       
    }

    public void OnButton_Coupon()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);   
        // Once the coupon panel is found, the callback also sets it visible directly.
        UI.SetVisiblePanel<UIPanel_Coupon>(true,
                     (UIPanel_Coupon panel) =>
                     {
                         if (panel != null)
                         {
                             panel.SetVisible( true );
                         }
                     });
    }
}
