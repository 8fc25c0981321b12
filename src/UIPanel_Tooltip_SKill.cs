/*
 * Shows a hero's skills in a tooltip panel. SetData stores the hero record, then fills the
 * active-skill icons, the passive (talent) icon and the deck-buff labels. RefreshData redraws only
 * the icons from that stored record, so SetData must run first. The change-buff button opens
 * UIPanel_ChangeTemper for the same stored hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Tooltip_SKill : UI_Panel
{
    public UITooltip_HeroSkillIcon[] m_HeroActiveSkillIcon;
    public UITooltip_HeroSkillIcon[] m_HeroPassiveSkillIcon;

    public UILabel m_Label_Title_DeckBuff;
    public UILabel m_Label_Desc_DeckBuff;

    private RecvHeroInfo m_HeroInfo;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0.0f);
    }

    //! ************************************************************
    //! @brief 데이터 세팅
    //! @param
    //! @return
    //! ************************************************************
    public void SetData(RecvHeroInfo heroInfo)
    {
        m_HeroInfo = heroInfo;

        if (m_HeroInfo != null)
        {
            // Icon slots are filled by index, one per active skill of the hero, so the icon array
            // must be at least as long as the hero's active-skill list.
            for (int i = 0; i < m_HeroInfo.GetListActiveSkill().Count; ++i)
            {
                m_HeroActiveSkillIcon[i].SetData(m_HeroInfo.GetActiveSkill(i), 1);
            }

            skillInfo data = null;
            // The talent code is looked up in the skill table, and the result always goes into
            // passive slot 0.
            TableManager.Get().m_SkillInfoTable.GetData(m_HeroInfo.m_TalentCode, out data);
            m_HeroPassiveSkillIcon[0].SetData(data, 1);

            //! 덱버프 스킬
            List<long> listDeckBuff = m_HeroInfo.GetDeckBuffSkill();
            // Each pass overwrites the same title and description labels, so only the last
            // deck-buff skill stays on screen; an empty list leaves the labels as they were.
            for (int i = 0; i < listDeckBuff.Count; ++i)
            {
                LanguageString langString = LocalizationManager.Instance.GetTextAllValue(listDeckBuff[i], LanguageDefine.Type.Skill);
                m_Label_Title_DeckBuff.text = string.Format("<{0}>", langString.name);
                m_Label_Desc_DeckBuff.text = langString.desc;
            }
        }
    }

    //! ************************************************************
    //! @brief 데이터 갱신
    //! @param
    //! @return
    //! ************************************************************
    public void RefreshData()
    {
        // Only the icons are redrawn here and the deck-buff labels keep their text; before SetData
        // has stored a hero this does nothing.
        if (m_HeroInfo != null)
        {
            for (int i = 0; i < m_HeroInfo.GetListActiveSkill().Count; ++i)
            {
                m_HeroActiveSkillIcon[i].SetData(m_HeroInfo.GetActiveSkill(i), 1);
            }

            skillInfo data = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_HeroInfo.m_TalentCode, out data);
            m_HeroPassiveSkillIcon[0].SetData(data, 1);
        }
    }

    /// <summary>
    /// The touch sound plays even when no hero is stored; the hero is handed to
    /// UIPanel_ChangeTemper through the callback once that panel is shown.
    /// </summary>
    public void OnButton_ChangeBuff()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        if (m_HeroInfo != null)
        {
            UI.SetVisiblePanel<UIPanel_ChangeTemper>(true, delegate(UIPanel_ChangeTemper panel)
            {
                if (panel != null)
                {
                    panel.SetPassiveSkill(m_HeroInfo);
                }
            });
        }
    }
}
