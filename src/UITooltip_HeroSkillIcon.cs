/*
 * Fills a skill slot on a hero tooltip from a skill record: the localized name and description, a
 * cool-time line, the icon, and a small icon chosen by the skill's activation target. The two fill
 * methods differ only in which localization entry they read. Both keep the last non-null skill so
 * the slot's button can open the info panel for it. A null skill blanks the texts and hides the
 * icon instead.
 */
using System;
using UnityEngine;

public class UITooltip_HeroSkillIcon : MonoBehaviour
{
    public UISprite m_Sprite_Icon;
    public UILabel m_Label_Name;
    public UILabel m_Label_Desc;
    public UILabel m_Label_Time;
    public UILabel m_Label_Level;
    public UISprite m_Sprite_Icon_Small;

    private skillInfo m_SkillInfo;

    public Transform m_Transform_Target;

    /// <summary>
    /// Puts fixed placeholder values into the icon and name only, and leaves the other labels and
    /// the stored skill as they were.
    /// </summary>
    public void SetData()
    {
        if (m_Sprite_Icon != null)
        {
            m_Sprite_Icon.spriteName = "Deck_Skill_1";
        }
        if (m_Label_Name != null)
        {
            m_Label_Name.text = "1";
        }
    }

    /// <summary>
    /// Reads the name and description from the skill localization entry keyed by the skill code.
    /// Each widget is optional and is skipped when unassigned. On null input the stored skill is
    /// kept, so the button still opens the previously shown skill, and the small icon is left
    /// unchanged.
    /// </summary>
    public void SetData(skillInfo info,int level)
    {
        if (info != null)
        {
            m_SkillInfo = info;
            LanguageString string_lan = LocalizationManager.Instance.GetTextAllValue(info.code, LanguageDefine.Type.Skill);
            if (m_Label_Name != null)
            {
                m_Label_Name.text = string_lan.name;
            }
            if (m_Label_Desc != null)
            {
                m_Label_Desc.text = string_lan.desc;
            }
            if (m_Label_Time != null)
            {
                // Common text entry 29 is used as a format string, and the cool time is scaled by
                // 0.001 before it is inserted, so 2500 becomes 2.5.
                m_Label_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(29, LanguageDefine.Type.Common, LanguageDefine.StringType.name), (info.coolTime * 0.001f));
            }
            if (m_Label_Level != null)
            {
                // The level label gets a fixed "Lv.1" text.
                m_Label_Level.text = "Lv.1";
            }
            if(m_Sprite_Icon != null)
            {
                m_Sprite_Icon.gameObject.SetActive(true);
                m_Sprite_Icon.spriteName = info.icon;
            }
            if (m_Sprite_Icon_Small != null)
                m_Sprite_Icon_Small.spriteName = CommonDefine.UI.GetSkillIconSmallbyActivateTarget(info.activateTargetType);
        }
        else
        {
            if (m_Label_Name != null)
            {
                m_Label_Name.text = string.Empty;
            }
            if (m_Label_Desc != null)
            {
                m_Label_Desc.text = "선택된 특성이 없습니다.";
            }
            if (m_Label_Time != null)
            {
                m_Label_Time.text = string.Empty;
            }
            if (m_Label_Level != null)
            {
                m_Label_Level.text = string.Empty;
            }
            if (m_Sprite_Icon != null)
            {
                m_Sprite_Icon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same steps as SetData, except that the localization lookup uses the skill code plus 90, so a
    /// skill with code 1000 reads entry 1090.
    /// </summary>
    public void SetData_Tooltip(skillInfo info, int level)
    {
        if (info != null)
        {
            m_SkillInfo = info;
            LanguageString string_lan = LocalizationManager.Instance.GetTextAllValue(info.code + 90, LanguageDefine.Type.Skill);
            if (m_Label_Name != null)
            {
                m_Label_Name.text = string_lan.name;
            }
            if (m_Label_Desc != null)
            {
                m_Label_Desc.text = string_lan.desc;
            }
            if (m_Label_Time != null)
            {
                m_Label_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(29, LanguageDefine.Type.Common, LanguageDefine.StringType.name), (info.coolTime * 0.001f));
            }
            if (m_Label_Level != null)
            {
                m_Label_Level.text = "Lv.1";
            }
            if (m_Sprite_Icon != null)
            {
                m_Sprite_Icon.gameObject.SetActive(true);
                m_Sprite_Icon.spriteName = info.icon;
            }
            if (m_Sprite_Icon_Small != null)
                m_Sprite_Icon_Small.spriteName = CommonDefine.UI.GetSkillIconSmallbyActivateTarget(info.activateTargetType);
        }
        else
        {
            if (m_Label_Name != null)
            {
                m_Label_Name.text = string.Empty;
            }
            if (m_Label_Desc != null)
            {
                m_Label_Desc.text = "선택된 특성이 없습니다.";
            }
            if (m_Label_Time != null)
            {
                m_Label_Time.text = string.Empty;
            }
            if (m_Label_Level != null)
            {
                m_Label_Level.text = string.Empty;
            }
            if (m_Sprite_Icon != null)
            {
                m_Sprite_Icon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing until a skill has been set. The panel receives the target transform's local
    /// position, the stored skill and the value 1.
    /// </summary>
    public void OnButton_SkillInfo()
    {
        if (m_SkillInfo != null)
        {
            UI.SetVisiblePanel<UIPanel_Info>(true, (UIPanel_Info uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetData(m_Transform_Target.localPosition, m_SkillInfo, 1);
                }
            });
        }
    }
}
