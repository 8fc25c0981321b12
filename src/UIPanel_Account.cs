/*
 * Shows two accounts side by side. SetData fills two matching sets of widgets, one from the
 * current UserSumup and one from the other, with nickname, rank grade, score, picture, nation, up
 * to three hero sprites, localized battle and hero counts and last-access time. The platform
 * label, icon and colour for each side come from the platform codes held by UIPanel_Setting, read
 * inside a callback passed to UI.SetVisiblePanel. Each enable hides the content root until SetData
 * runs again and restarts the background scale tween. The two buttons hand control back to the
 * setting panel, asking it to log out one side or the other.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_Account : UI_Panel
{
    /// <summary>
    /// Content root: hidden on every enable and shown again only by SetData.
    /// </summary>
    [SerializeField]
    public UnityEngine.GameObject m_UI;

    public UILabel m_Label_Platform_Current;
    public UISprite m_Sprite_Grade_Current;
    public UILabel m_Label_Current_BattleCount;
    public UILabel m_Label_Current_HeroCount;
    public UILabel m_Label_Current_LastDay;
    public UISprite m_Sprite_Current;
    public UILabel m_Label_NickName_Current;
    public UILabel m_Label_Class_Current;
    public UILabel m_Label_Score_Current;
    public UISprite m_Sprite_Pic_Current;
    public UISprite m_Sprite_Nation_Current;
    public UISprite m_Sprite_Hero_1_Current;
    public UISprite m_Sprite_Hero_2_Current;
    public UISprite m_Sprite_Hero_3_Current;

    public UILabel m_Label_Platform_Other;
    public UISprite m_Sprite_Grade_Other;
    public UILabel m_Label_Other_BattleCount;
    public UILabel m_Label_Other_HeroCount;
    public UILabel m_Label_Other_LastDay;
    public UISprite m_Sprite_Other;
    public UILabel m_Label_NickName_Other;
    public UILabel m_Label_Class_Other;
    public UILabel m_Label_Score_Other;
    public UISprite m_Sprite_Pic_Other;
    public UISprite m_Sprite_Nation_Other;
    public UISprite m_Sprite_Hero_1_Other;
    public UISprite m_Sprite_Hero_2_Other;
    public UISprite m_Sprite_Hero_3_Other;

    /// <summary>
    /// Background tween that StartAnimation replays from its start on each enable.
    /// </summary>
    public TweenScale m_TweenScale_BG;
    
    /// <summary>
    /// Set by OnInvalidate and cleared in OnEnable before Invalidate is called.
    /// </summary>
    bool m_isInvalidateState;

    UserSumup m_CurrentInfo;
    UserSumup m_OtherInfo;
    int m_TrySocialStatus;

    /// <summary>
    /// Registers the panel with UI and turns on fading with the given values.
    /// </summary>
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0f);
    }

    /// <summary>
    /// Marks the state as invalidated, but refreshes only while the panel is visible.
    /// </summary>
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        if (IsVisible())
        {
            RefreshSetting();
        }
    }

    /// <summary>
    /// Order matters here. The content is hidden first, so data from an earlier SetData stays out
    /// of sight until new data arrives. Then the panel is invalidated and the open tween restarts.
    /// </summary>
    void OnEnable()
    {
        ResetSetting();

        m_isInvalidateState = false;
        Invalidate();
        StartAnimation();

    }

    /// <summary>
    /// Enabling, rewinding and then playing forward makes the tween start from its first frame
    /// every time, even if an earlier run stopped partway.
    /// </summary>
    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    void ResetSetting()
    {
        m_UI.SetActive(false);
    }

    void RefreshSetting()
    {
    }

    /// <summary>
    /// Both summaries and their hs lists are read without null checks, so none of them may be null.
    /// Every text and sprite set here is overwritten on each call, which lets the same panel show
    /// another pair.
    /// </summary>
    public void SetData( UserSumup current, UserSumup other, Int32 trySocialStatus )
    {
        m_UI.SetActive(true);

        m_CurrentInfo = current;
        m_OtherInfo = other;
        m_TrySocialStatus = trySocialStatus;

        m_Label_NickName_Current.text       = current.nn;
        // The grade is passed as gd + 1, so gd 0 is shown as grade 1; the class sprite further
        // down uses the same offset.
        m_Label_Class_Current.text          = CommonDefine.UI.GetPVPRankingGrade(current.gd + 1);
        m_Label_Score_Current.text          = current.sc.ToString();
        m_Sprite_Pic_Current.spriteName     = CommonDefine.UI.GetPictureName(current.pc);
        m_Sprite_Nation_Current.spriteName  = CommonDefine.UI.GetNationName(current.na);
        // Hero sprites are set only for as many entries as hs has, up to three; with two heroes,
        // the third sprite keeps the name it had before.
        if( current.hs.Count >= 1 )
        {
            m_Sprite_Hero_1_Current.spriteName = CommonDefine.UI.GetHeroModel_HeroCode( current.hs[0] );
        }
        if( current.hs.Count >= 2 )
        {
            m_Sprite_Hero_2_Current.spriteName = CommonDefine.UI.GetHeroModel_HeroCode( current.hs[1] );
        }
        if( current.hs.Count >= 3 )
        {
            m_Sprite_Hero_3_Current.spriteName = CommonDefine.UI.GetHeroModel_HeroCode( current.hs[2] );
        }

        // Each localized template receives the count as format argument {0}.
        m_Label_Current_BattleCount.text = string.Format(LocalizationManager.Instance.GetTextValue(20102, LanguageDefine.Type.Common, LanguageDefine.StringType.name), current.gc);
        m_Label_Current_HeroCount.text = string.Format(LocalizationManager.Instance.GetTextValue(20103, LanguageDefine.Type.Common, LanguageDefine.StringType.name), current.hc);

        // la is a count of seconds since the Unix epoch, read as UTC and never converted to local
        // time. For example, la = 1600000000 gives 2020-09-13 12:26 UTC, shown as "20.9.13 12:26".
        // Month, day, hour and minute are not zero-padded, and years before 2000 come out
        // negative.
        DateTime stardDateTimeByUnixTimeCurrent = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(current.la);
        int yearCurrent = stardDateTimeByUnixTimeCurrent.Year - 2000;
        string lastDayStringCurrent = string.Format("{0}.{1}.{2} {3}:{4}", yearCurrent, stardDateTimeByUnixTimeCurrent.Month, stardDateTimeByUnixTimeCurrent.Day, stardDateTimeByUnixTimeCurrent.Hour, stardDateTimeByUnixTimeCurrent.Minute );
        m_Label_Current_LastDay.text = string.Format(LocalizationManager.Instance.GetTextValue(20105, LanguageDefine.Type.Common, LanguageDefine.StringType.name), lastDayStringCurrent);

        // Makes the setting panel visible and reads its current and checked platform codes inside
        // the callback. Code 10 selects the Facebook label, icon and blue text, code 20 the Google
        // ones in green, and any other value the guest ones in grey.
        UI.SetVisiblePanel<UIPanel_Setting>(true, delegate(UIPanel_Setting panel)
        {
            if (panel != null)
            {
                int currentPlatform = panel.m_CurrnetPlatformType;
                int otherPlatform = panel.m_CheckPlatformType;

                if (currentPlatform.Equals(10))
                {
                    m_Label_Platform_Current.text = LocalizationManager.Instance.GetTextValue(871, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Current.spriteName = "Account_Facebook";
                    m_Label_Platform_Current.color = new Color32(68, 93, 162, 255);
                }
                else if (currentPlatform.Equals(20))
                {
                    m_Label_Platform_Current.text = LocalizationManager.Instance.GetTextValue(872, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Current.spriteName = "Account_Google";
                    m_Label_Platform_Current.color = new Color32(106, 161, 60, 255);
                }
                else if (currentPlatform.Equals(20))
                {
                    m_Label_Platform_Current.text = LocalizationManager.Instance.GetTextValue(874, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Current.spriteName = "Account_GameCenter";
                    m_Label_Platform_Current.color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    m_Label_Platform_Current.text = LocalizationManager.Instance.GetTextValue(873, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Current.spriteName = "Account_Guest";
                    m_Label_Platform_Current.color = new Color32(188, 188, 188, 255);
                }

                if (otherPlatform.Equals(10))
                {
                    m_Label_Platform_Other.text = LocalizationManager.Instance.GetTextValue(871, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Other.spriteName = "Account_Facebook";
                    m_Label_Platform_Other.color = new Color32(68, 93, 162, 255);
                }
                else if (otherPlatform.Equals(20))
                {
                    m_Label_Platform_Other.text = LocalizationManager.Instance.GetTextValue(872, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Other.spriteName = "Account_Google";
                    m_Label_Platform_Other.color = new Color32(106, 161, 60, 255);
                }
                else if (otherPlatform.Equals(20))
                {
                    m_Label_Platform_Other.text = LocalizationManager.Instance.GetTextValue(874, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Other.spriteName = "Account_GameCenter";
                    m_Label_Platform_Other.color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    m_Label_Platform_Other.text = LocalizationManager.Instance.GetTextValue(873, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    m_Sprite_Other.spriteName = "Account_Guest";
                    m_Label_Platform_Other.color = new Color32(188, 188, 188, 255);
                }
            }
        });

        // The sprite name is built from the 1-based grade, so gd 2 gives "Challenge_Class_3".
        m_Sprite_Grade_Current.spriteName = string.Format("Challenge_Class_{0}", current.gd + 1);

        // The other account's widgets repeat the current account's steps with the same lookups and
        // formats.
        m_Label_NickName_Other.text         = other.nn;
        m_Label_Class_Other.text            = CommonDefine.UI.GetPVPRankingGrade(other.gd + 1);
        m_Label_Score_Other.text            = other.sc.ToString();
        m_Sprite_Pic_Other.spriteName       = CommonDefine.UI.GetPictureName(other.pc);
        m_Sprite_Nation_Other.spriteName    = CommonDefine.UI.GetNationName(other.na);
        if (other.hs.Count >= 1)
        {
            m_Sprite_Hero_1_Other.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(other.hs[0]);
        }
        if (other.hs.Count >= 2)
        {
            m_Sprite_Hero_2_Other.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(other.hs[1]);
        }
        if (other.hs.Count >= 3)
        {
            m_Sprite_Hero_3_Other.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(other.hs[2]);
        }

        m_Label_Other_BattleCount.text = string.Format(LocalizationManager.Instance.GetTextValue(20102, LanguageDefine.Type.Common, LanguageDefine.StringType.name), other.gc);
        m_Label_Other_HeroCount.text = string.Format(LocalizationManager.Instance.GetTextValue(20103, LanguageDefine.Type.Common, LanguageDefine.StringType.name), other.hc);

        // Same Unix-seconds-to-UTC conversion and unpadded format as for the current account.
        DateTime stardDateTimeByUnixTimeOther = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(other.la);
        int yearOther = stardDateTimeByUnixTimeOther.Year - 2000;
        string lastDayStringOther = string.Format("{0}.{1}.{2} {3}:{4}", yearOther, stardDateTimeByUnixTimeOther.Month, stardDateTimeByUnixTimeOther.Day, stardDateTimeByUnixTimeOther.Hour, stardDateTimeByUnixTimeOther.Minute);
        m_Label_Other_LastDay.text = string.Format(LocalizationManager.Instance.GetTextValue(20105, LanguageDefine.Type.Common, LanguageDefine.StringType.name), lastDayStringOther);

        m_Sprite_Grade_Other.spriteName = string.Format("Challenge_Class_{0}", other.gd + 1);
    }

    /// <summary>
    /// Asks the setting panel to log out the other account, then hides this panel; nothing happens
    /// if the callback receives a null panel.
    /// </summary>
    public void OnButton_Current()
    {
        UI.SetVisiblePanel<UIPanel_Setting>(true, delegate(UIPanel_Setting panel)
        {
            if (panel != null)
            {
                panel.SetOtherLogOut();
                SetVisible(false);

            }

        });
    }

    /// <summary>
    /// Asks the setting panel to log out the current account and, unlike OnButton_Current, leaves
    /// this panel visible.
    /// </summary>
    public void OnButton_Other()
    {
        UI.SetVisiblePanel<UIPanel_Setting>(true, delegate(UIPanel_Setting panel)
        {
            if (panel != null)
            {
                panel.SetCurrentLogOut();
            }

        });
    }
}
