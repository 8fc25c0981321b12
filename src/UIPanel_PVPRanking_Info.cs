/*
 * Shows a player's PVP ranking profile in one of three modes: the viewer's own profile, another
 * ranked player's profile, or a guild member's profile with guild-master tools. Set_UserInfo only
 * sends the lobby packet, and RecvPacketEnd fills the widgets from DataManager's user and PVP
 * data. Refresh_DeckInfo and Refresh_GuildInfo fill the same widgets from a PVPRankInfo. All three
 * run RefreshSetting first, which reveals m_Object_UI and resets the mode flags. isGuild and
 * GuildMenuOpen decide what the Edit button does, and m_RecvGuildUserInfo names the target of
 * every guild action button. The deck view is instantiated once and reused by every later fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_PVPRanking_Info : UI_Panel
{
    /// <summary>
    /// Hidden by ResetSetting whenever the panel is enabled and shown only by RefreshSetting, so
    /// the content stays invisible until one of the three fill methods runs.
    /// </summary>
    public GameObject m_Object_UI;
    /// <summary>
    /// The label and action of this button depend on the mode. In the own profile it opens
    /// UIPanel_UserInfoChange. In guild mode it toggles m_Group_GuildEdit.
    /// </summary>
    public GameObject m_Button_Edit;

    public Transform m_DeckInfo_Transform;
    public GameObject m_DeckInfo_Prefabs;

    public GameObject m_SlotItem_DeckHero;
    public GameObject m_SlotItem_DeckUnit;
    public GameObject m_SlotItem_DeckCrest;
    public Transform m_Transform_Hero;
    public Transform m_Transform_Unit;

    public UISprite m_Sprite_UserNation;
    public UILabel m_Label_UserID;
    public UILabel m_Label_RankingClass;
    public UILabel m_Label_RankingScore;
    public UILabel m_Label_BestScore;
    public UILabel m_Label_WinCount;
    public UILabel m_Label_SeasonScore;
    public UITexture m_Texture_Ranking;
    public UISprite m_Sprite_Picture;

    public UISprite m_Sprite_PVPGrade;
    public UILabel m_Label_DeckName;
    public UILabel m_Label_PVPGrade;

    public UITooltip_HeroInfo m_HeroInfo;
    public UITooltip_UnitInfo m_UnitInfo;

    public TweenScale m_TweenScale_BG;

    public GameObject m_Group_GuileInfo;
    public UISprite m_Sprite_GuildIcon;
    public UILabel m_Label_GuildName;

    public GameObject m_Group_GuildEdit;
    public GameObject m_Button_MasterEdit;
    public GameObject m_Button_SubMaster;
    public GameObject m_Button_Demotion; // 강등            
    public UISprite m_Sprite_GuildEdit_BG;
    /// <summary>
    /// Moved together with m_Sprite_GuildEdit_BG.height so the menu layout matches how many
    /// optional buttons are visible.
    /// </summary>
    public Transform m_Transform_Demotion;

    private UISlotItem_DeckHero[] m_SlotItem_Hero;
    private UISlotItem_DeckUnit[] m_SlotItem_Unit;
    private UISlotItem_DeckCrest m_SlotItem_Crest;
    /// <summary>
    /// Instantiated from m_DeckInfo_Prefabs on the first fill and reused by every later fill.
    /// </summary>
    private UI_DeckInfo m_DeckInfo;

    /// <summary>
    /// Target of the demotion, mandate, sub-master and forced-exit buttons. Only Refresh_GuildInfo
    /// sets it, and Refresh_DeckInfo clears it to null.
    /// </summary>
    private RecvGuildUserInfo m_RecvGuildUserInfo;

    /// <summary>
    /// Set true only in Refresh_GuildInfo. RefreshSetting clears it, so after any other fill the
    /// Edit button opens the user info change panel.
    /// </summary>
    private bool isGuild = false;

    private bool m_isInvalidateState = false;
    /// <summary>
    /// Tracks whether the guild edit group is open, so OnButton_SetEdit can toggle it and swap the
    /// button label.
    /// </summary>
    private bool GuildMenuOpen = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0f);
    }
    

    private void OnEnable()
    {
        // Runs first so that hero or unit tooltips left open from an earlier showing do not
        // reappear.
        ResetSetting();
        m_isInvalidateState = false;
        Invalidate();

        StartAnimation();
    }

    public void StartAnimation()
    {
        // Enabling the tween, rewinding it and then playing it makes the background scale-in
        // restart from the beginning each time the panel opens.
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    private void ResetSetting()
    {
        m_HeroInfo.gameObject.SetActive(false);
        m_UnitInfo.gameObject.SetActive(false);

        m_Object_UI.SetActive(false);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
    }

    public void Refresh()
    {
        // Requests the viewer's own profile again. The widgets change only when RecvPacketEnd
        // runs.
        Set_UserInfo();
    }

    /// <summary>
    /// Shared reset for every fill method, so it must run before any mode-specific setup. It clears
    /// isGuild and GuildMenuOpen and restores the Edit label to text 860; a caller that needs guild
    /// mode sets isGuild afterwards.
    /// </summary>
    private void RefreshSetting()
    {
        isGuild = false;

        GuildMenuOpen = false;

        m_Object_UI.SetActive(true);
        m_Button_Edit.GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(860, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
    }

    /// <summary>
    /// Read-only view of another ranked player: the Edit button and the guild edit group are always
    /// hidden here. All displayed values come from userinfo.
    /// </summary>
    public void Refresh_DeckInfo(PVPRankInfo userinfo, int deckIndex)
    {
        // Cleared so that no guild action can target a member shown by an earlier
        // Refresh_GuildInfo.
        m_RecvGuildUserInfo = null;

        RefreshSetting();

        m_Button_Edit.SetActive(false);

        // The guild icon sprite uses a two-digit number, so ge = 3 gives "Guild_mark_03". A ge of
        // zero or less hides the whole guild group.
        if (userinfo.ge > 0)
        {
            m_Group_GuileInfo.SetActive(true);
            m_Sprite_GuildIcon.spriteName = string.Format("Guild_mark_{0}", userinfo.ge.ToString("00"));
            m_Label_GuildName.text = userinfo.gn;
        }
        else
        {
            m_Group_GuileInfo.SetActive(false);
        }

        m_Group_GuildEdit.SetActive(false);

        m_Label_DeckName.text = LocalizationManager.Instance.GetTextValue(460, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        m_Sprite_UserNation.spriteName = CommonDefine.UI.GetNationName(userinfo.na);
        m_Sprite_Picture.spriteName = CommonDefine.UI.GetPictureName(userinfo.p);
        m_Label_UserID.text = userinfo.n;
        // g is zero-based, so one is added for both the grade text and the class sprite: g = 0
        // gives "Challenge_Class_1".
        m_Label_RankingClass.text = CommonDefine.UI.GetPVPRankingGrade(userinfo.g + 1);
        m_Label_RankingScore.text = userinfo.w.ToString();
        m_Label_BestScore.text = userinfo.bs.ToString();
        // The same format text 2100 is used for both the season win count sw and the accumulated
        // win count aw.
        m_Label_WinCount.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), userinfo.sw);
        m_Label_SeasonScore.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), userinfo.aw);

        // This label is optional in the prefab. When present it shows the win point w, the same
        // value as the ranking score.
        if (m_Label_PVPGrade != null)
            m_Label_PVPGrade.text = userinfo.w.ToString();

        m_Sprite_PVPGrade.spriteName = string.Format("Challenge_Class_{0}", userinfo.g + 1);

        // Both branches load the texture by the same class name. The asset-bundle path assigns it
        // later from a callback, while Resources.Load assigns it at once from the Texture/Texture
        // folder.
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string filename = string.Format("Challenge_Class_{0}", userinfo.g + 1);
            AssetBundleManager.LoadTexture(filename, delegate (Texture tex)
            {
                m_Texture_Ranking.mainTexture = tex;
            });
        }
        else
        {
            string path = string.Format("Texture/Texture/Challenge_Class_{0}", userinfo.g + 1);
            Texture tex = Resources.Load(path) as Texture;
            m_Texture_Ranking.mainTexture = tex;
        }

        // On the first fill the prefab is created under m_DeckInfo_Transform by a coroutine, with
        // the indicator open until the callback stores the component and fills it. Later fills
        // call SetDeckInfo directly.
        if (m_DeckInfo == null)
        {
            UI.OpenIndicator();
            StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs, m_DeckInfo_Transform, delegate (GameObject asset)
            {
                m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
                m_DeckInfo.SetDeckInfo(userinfo);
                UI.CloseIndicator();
            }));
        }
        else
        {
            m_DeckInfo.SetDeckInfo(userinfo);
        }
    }
    
    /// <summary>
    /// Guild member view. The guild-management tools appear only when master and guildMember are
    /// both true. targetGuildGrade is kept in m_RecvGuildUserInfo, and OnButton_Guild_Demotion
    /// later checks it.
    /// </summary>
    public void Refresh_GuildInfo(PVPRankInfo info, bool master, long targetGuildGrade, bool guildMember)
    {
        m_Group_GuildEdit.SetActive(false);
        // Stored before RefreshSetting, because the action buttons read the target's ID, name and
        // grade from this object.
        m_RecvGuildUserInfo = new RecvGuildUserInfo(info, (int)targetGuildGrade);

        RefreshSetting();

        // Must follow RefreshSetting, which resets isGuild to false.
        isGuild = true;
        GuildMenuOpen = false;

        if (master && guildMember)
        {
            m_Button_Edit.SetActive(false);

            // The Edit button, relabelled with text 2663, appears only when the shown member is
            // not the viewer, so a master never gets the menu for their own entry.
            if (!info.u.Equals(DataManager.Instance.m_RecvUserData.m_nUserID))
            {
                m_Button_Edit.GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                m_Button_Edit.SetActive(true);
            }

            // When the parameterless check passes, a target that also passes the ID check gets the
            // demotion button, with a 248 background and the demotion row at y -200. Any other
            // target gets neither button and a shorter 168 background at y -122. When the
            // parameterless check fails, only the sub-master button shows.
            if (DataManager.Instance.m_RecvGuildData.CheckSubMaster_GuildMember())
            {
                if (DataManager.Instance.m_RecvGuildData.CheckSubMaster_GuildMember(m_RecvGuildUserInfo.m_User_ID))
                {
                    m_Button_Demotion.SetActive(true);
                    m_Button_SubMaster.SetActive(false);
                    m_Sprite_GuildEdit_BG.height = 248;
                    m_Transform_Demotion.localPosition = new Vector3(0, -200f);
                }
                else
                {
                    m_Button_Demotion.SetActive(false);
                    m_Button_SubMaster.SetActive(false);
                    m_Sprite_GuildEdit_BG.height = 168;
                    m_Transform_Demotion.localPosition = new Vector3(0, -122f);
                }

            }
            else
            {
                m_Button_Demotion.SetActive(false);
                m_Button_SubMaster.SetActive(true);
                m_Sprite_GuildEdit_BG.height = 248;
                m_Transform_Demotion.localPosition = new Vector3(0, -200f);
            }
        }
        else
        {
            m_Button_Edit.SetActive(false);
        }

        // The guild header comes from the viewer's current guild data rather than from info,
        // unlike Refresh_DeckInfo, which reads ge and gn from the ranked player.
        if (DataManager.Instance.m_RecvGuildData.m_CurGuildIcon > 0)
        {
            m_Group_GuileInfo.SetActive(true);
            m_Sprite_GuildIcon.spriteName = string.Format("Guild_mark_{0}", DataManager.Instance.m_RecvGuildData.m_CurGuildIcon.ToString("00"));
            m_Label_GuildName.text = DataManager.Instance.m_RecvGuildData.m_CurGuildName;
        }
        else
        {
            m_Group_GuileInfo.SetActive(false);
        }

        m_Label_DeckName.text = LocalizationManager.Instance.GetTextValue(460, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        m_Sprite_UserNation.spriteName = CommonDefine.UI.GetNationName(info.na);
        m_Sprite_Picture.spriteName = CommonDefine.UI.GetPictureName(info.p);
        m_Label_UserID.text = info.n;
        m_Label_RankingClass.text = CommonDefine.UI.GetPVPRankingGrade(info.g + 1);
        m_Label_RankingScore.text = info.w.ToString();
        m_Label_BestScore.text = info.bs.ToString();
        m_Label_WinCount.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.sw);
        m_Label_SeasonScore.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.aw);

        if (m_Label_PVPGrade != null)
            m_Label_PVPGrade.text = info.w.ToString();

        m_Sprite_PVPGrade.spriteName = string.Format("Challenge_Class_{0}", info.g + 1);

        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string filename = string.Format("Challenge_Class_{0}", info.g + 1);
            AssetBundleManager.LoadTexture(filename, delegate (Texture tex)
            {
                m_Texture_Ranking.mainTexture = tex;
            });
        }
        else
        {
            string path = string.Format("Texture/Texture/Challenge_Class_{0}", info.g + 1);
            Texture tex = Resources.Load(path) as Texture;
            m_Texture_Ranking.mainTexture = tex;
        }

        if (m_DeckInfo == null)
        {
            UI.OpenIndicator();
            StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs, m_DeckInfo_Transform, delegate (GameObject asset)
            {
                m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
                m_DeckInfo.SetDeckInfo(info);
                UI.CloseIndicator();
            }));
        }
        else
        {
            m_DeckInfo.SetDeckInfo(info);
        }
    }

    public void RefreshUserName()
    {
        // Updates only the picture and name from the viewer's own data and leaves every other
        // widget as it was.
        m_Sprite_Picture.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
        m_Label_UserID.text = DataManager.Instance.m_RecvUserData.m_strUserName;
    }

    public void Set_UserInfo()
    {
        // Only sends the request. Nothing on the panel changes here.
        WebPacketManager.Instance.Send_Packet_PVP_Lobby();
    }

    /// <summary>
    /// Fills the viewer's own profile from DataManager. The Edit button is always shown, and
    /// because RefreshSetting cleared isGuild, pressing it opens UIPanel_UserInfoChange.
    /// </summary>
    public void RecvPacketEnd()
    {
        RefreshSetting();

        m_Button_Edit.SetActive(true);

        // The guild is shown when the viewer's guild ID is positive, using the same two-digit icon
        // naming as the other fill methods.
        if (DataManager.Instance.m_RecvUserData.m_Guild_ID > 0)
        {
            m_Group_GuileInfo.SetActive(true);
            m_Sprite_GuildIcon.spriteName = string.Format("Guild_mark_{0}", DataManager.Instance.m_RecvUserData.m_Guild_Icon.ToString("00"));
            m_Label_GuildName.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
        }
        else
        {
            m_Group_GuileInfo.SetActive(false);
        }

        m_Group_GuildEdit.SetActive(false);

        m_Label_DeckName.text = LocalizationManager.Instance.GetTextValue(483, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        int nSeasonWin = DataManager.Instance.m_RecvPvpInfo.m_nSeasonWin;
        int nSeasonLose = DataManager.Instance.m_RecvPvpInfo.m_nSeasonLose;
        int nAccrueWin = DataManager.Instance.m_RecvPvpInfo.m_nAccrueWin;
        int nAccrueLose = DataManager.Instance.m_RecvPvpInfo.m_nAccrueLose;

        // Zero-based like PVPRankInfo.g, so one is added to it below for the grade text and the
        // class sprite.
        int nGrade = DataManager.Instance.m_RecvPvpInfo.m_nGrade;

        m_Sprite_UserNation.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_RecvUserData.m_nIconNation);
        m_Sprite_Picture.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
        m_Label_UserID.text = DataManager.Instance.m_RecvUserData.m_strUserName;
        m_Label_RankingClass.text = CommonDefine.UI.GetPVPRankingGrade(nGrade + 1);
        m_Label_RankingScore.text = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint.ToString();
        m_Label_BestScore.text = DataManager.Instance.m_RecvPvpInfo.m_nBestScore.ToString();
        m_Label_WinCount.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), nSeasonWin);
        m_Label_SeasonScore.text = string.Format(LocalizationManager.Instance.GetTextValue(2100, LanguageDefine.Type.Common, LanguageDefine.StringType.name), nAccrueWin);

        if (m_Label_PVPGrade != null)
            m_Label_PVPGrade.text = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint.ToString();

        m_Sprite_PVPGrade.spriteName = string.Format("Challenge_Class_{0}", nGrade + 1);

        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string filename = string.Format("Challenge_Class_{0}", nGrade + 1);
            AssetBundleManager.LoadTexture(filename, delegate (Texture tex)
            {
                m_Texture_Ranking.mainTexture = tex;
            });
        }
        else
        {
            string path = string.Format("Texture/Texture/Challenge_Class_{0}", nGrade + 1);
            Texture tex = Resources.Load(path) as Texture;
            m_Texture_Ranking.mainTexture = tex;
        }

        if (m_DeckInfo == null)
        {
            UI.OpenIndicator();
            StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs, m_DeckInfo_Transform, delegate (GameObject asset)
            {
                m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
                m_DeckInfo.SetDeckInfo(false, true);
                UI.CloseIndicator();
            }));
        }
        else
        {
            m_DeckInfo.SetDeckInfo(false, true);
        }
    }

    /// <summary>
    /// In guild mode this toggles the management group and swaps the label between text 2 (open)
    /// and text 2663 (closed). In every other mode it opens the user info change panel.
    /// </summary>
    public void OnButton_SetEdit()
    {
        if (isGuild)
        {
            if (!GuildMenuOpen)
            {
                m_Group_GuildEdit.SetActive(true);
                GuildMenuOpen = true;
                m_Button_Edit.GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
            else
            {
                m_Group_GuildEdit.SetActive(false);
                GuildMenuOpen = false;
                m_Button_Edit.GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_UserInfoChange>(true);
        }
    }

    public void SetHeroInfo(RecvHeroInfo info)
    {
        // Each tooltip setter does nothing when its tooltip is unassigned. Otherwise it activates
        // the tooltip before filling it, and OnButton_Backkey later checks that active state.
        if (m_HeroInfo != null)
        {
            m_HeroInfo.gameObject.SetActive(true);
            m_HeroInfo.SetData(info);
        }
    }

    public void SetHeroInfo(long heroCode, List<long> list)
    {
        if (m_HeroInfo != null)
        {
            m_HeroInfo.gameObject.SetActive(true);
            m_HeroInfo.SetData(heroCode, list);
        }
    }

    public void SetUnitInfo(RecvUnitInfo info)
    {
        if (m_UnitInfo != null)
        {
            m_UnitInfo.gameObject.SetActive(true);
            m_UnitInfo.SetData(info);
        }
    }

    public void SetUnitInfo(long unitCode, bool isMine = true)
    {
        if (m_UnitInfo != null)
        {
            m_UnitInfo.gameObject.SetActive(true);
            m_UnitInfo.RefreshData(unitCode, isMine);
        }
    }

    /// <summary>
    /// After confirmation, the demotion packet is sent only when the stored target grade is 1. Any
    /// other grade shows a toast and sends nothing.
    /// </summary>
    public void OnButton_Guild_Demotion()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        string content = string.Format(LocalizationManager.Instance.GetTextValue(2676, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_RecvGuildUserInfo.m_User_Name);

        UI.OpenMessageBox(10000, content, false, false, false, delegate (bool state)
        {
            if (state)
            {
                if (m_RecvGuildUserInfo.m_Guild_Grade == 1)
                {
                    WebPacketManager.Instance.Send_Packet_Guild_Master_Demotion(m_RecvGuildUserInfo.m_User_ID);
                }
                else
                {
                    UI.OpenToastNotice("강등 대상이 아닙니다.");
                }
            }
        });
    }

    /// <summary>
    /// Sends the master mandate for the stored target as soon as the dialog is confirmed, with no
    /// further check.
    /// </summary>
    public void OnButton_GuildMaster_Mandate()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        string content = string.Format(LocalizationManager.Instance.GetTextValue(2678, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_RecvGuildUserInfo.m_User_Name);

        UI.OpenMessageBox(10000, content, false, false, false, delegate (bool state)
        {
            if (state)
            {
                WebPacketManager.Instance.Send_Packet_Guild_Master_Mandate(m_RecvGuildUserInfo.m_User_ID);
            }
        });
    }

    /// <summary>
    /// After confirmation, a target that already passes the sub-master check gets toast 2683
    /// instead of the packet.
    /// </summary>
    public void OnButton_GuildSubMaster_Mandate()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        string content = string.Format(LocalizationManager.Instance.GetTextValue(2684, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_RecvGuildUserInfo.m_User_Name);

        UI.OpenMessageBox(10000, content, false, false, false, delegate (bool state)
        {
            if (state)
            {
                if (DataManager.Instance.m_RecvGuildData.CheckSubMaster_GuildMember(m_RecvGuildUserInfo.m_User_ID))
                {
                    UI.OpenToastNotice(2683);
                }
                else
                {
                    WebPacketManager.Instance.Send_Packet_Guild_Master_SubMasterMandate(m_RecvGuildUserInfo.m_User_ID);
                }
            }
        });
    }

    /// <summary>
    /// Sends the forced-exit packet for the stored target once the dialog is confirmed.
    /// </summary>
    public void OnButton_Guild_ForcedExit()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        string content = string.Format(LocalizationManager.Instance.GetTextValue(2680, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_RecvGuildUserInfo.m_User_Name);

        UI.OpenMessageBox(10000, content, false, false, false, delegate (bool state)
        {
            if (state)
            {
                WebPacketManager.Instance.Send_Packet_Guild_Master_ForcedExit(m_RecvGuildUserInfo.m_User_ID);
            }
        });
    }

    // 팝업 뒤로가기(안드로이드)
    public void OnButton_Backkey()
    {
        // 영웅능력치 팝업 뒤로가기
        if (m_HeroInfo.gameObject.activeSelf)
        {
            // Only one layer closes per press: the hero tooltip first, then the unit tooltip, and
            // the panel itself only when neither tooltip is open.
            m_HeroInfo.OnButton_Close();
            return;
        }

        // 유닛능력치 팝업 뒤로가기
        if (m_UnitInfo.gameObject.activeSelf)
        {
            m_UnitInfo.OnButton_Close();
            return;
        }

        OnButtonClose();
    }
}
