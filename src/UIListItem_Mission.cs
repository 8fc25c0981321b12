/*
 * Fills one row of a mission list and handles its buttons. The row shows either a daily, season or
 * achievement mission from a RecvMissionInfo, or, when the cell data has the ads flag and no info,
 * an ad-reward row. UpdateData copies the info and the ads flag from the cell data and calls
 * SetData. SetData hides every reward slot, shows the ones the mission needs, and fills in the
 * step pips, the progress bar and the count label. The reward button either requests completion
 * through UIPanel_Mission or plays an ad. Update runs a countdown on the ads row until the ad can
 * be watched again.
 */
using UnityEngine;
using System;

/// <summary>
/// The same cell can be given new data through UpdateData, so SetData rebuilds every visible part
/// each time rather than relying on what the previous data left behind.
/// </summary>
public class UIListItem_Mission : UIReuseScrollViewCell
{
    /// <summary>
    /// Root object of the row, switched on at the start of every UpdateData.
    /// </summary>
    public GameObject m_Group;

    public UISprite m_Sprite_Icon;
    public UILabel m_Label_Content;
    public UILabel m_Label_Count;
    /// <summary>
    /// Progress bar: its fillAmount is set to 0, 1 or the fraction count / conditionValue.
    /// </summary>
    public UISprite m_Sprite_Percent;
    /// <summary>
    /// Enabled at the end of SetData, after all reward groups have been moved under
    /// m_Transform_Reward.
    /// </summary>
    public UIGrid m_Grid;

    /// <summary>
    /// Parent for reward groups that are not in use; unused groups are moved here and hidden.
    /// </summary>
    public Transform m_Transform_Waiting;
    /// <summary>
    /// Parent for the reward groups the current mission shows.
    /// </summary>
    public Transform m_Transform_Reward;

    /// <summary>
    /// There is only one gold group and one dia group, so at most one reward of each of these two
    /// kinds is shown.
    /// </summary>
    public GameObject m_Group_Reward_Gold;
    public GameObject m_Group_Reward_Dia;
    /// <summary>
    /// Item, equip and unit groups are slot arrays filled from index 0 upward; each lines up index
    /// for index with its icon and label arrays below.
    /// </summary>
    public GameObject[] m_Group_Reward_Item;
    public GameObject[] m_Group_Reward_Equip;
    public GameObject[] m_Group_Reward_Unit;

    public UILabel m_Label_Reward_Gold;
    public UILabel m_Label_Reward_Dia;
    /// <summary>
    /// Indexed by the same counter as m_Group_Reward_Item, so the arrays must be at least as long
    /// as the most item rewards a mission has.
    /// </summary>
    public UISprite[] m_Icon_Reward_Item;
    public UILabel[] m_Label_Reward_Item;
    public UISprite[] m_Icon_Reward_Equip;
    /// <summary>
    /// Background sprite of each equip slot, named "Item_Bg_" followed by the equip grade.
    /// </summary>
    public UISprite[] m_Icon_Reward_EquipBG;
    public UILabel[] m_Label_Reward_Equip;
    public UISprite[] m_Icon_Reward_Unit;
    public UILabel[] m_Label_Reward_Unit;

    /// <summary>
    /// Shown only when the mission is complete and not yet claimed, or when the ads row is ready.
    /// </summary>
    public GameObject m_Button_Reward;

    /// <summary>
    /// Shown when the mission's reward has already been claimed (m_bReward).
    /// </summary>
    public GameObject m_Group_Compelte;
    
    /// <summary>
    /// Holds the step pips; shown only for missions whose table row has totalStep above 0.
    /// </summary>
    public GameObject m_Group_Step;
    /// <summary>
    /// Pip backgrounds: the first totalStep of them are shown.
    /// </summary>
    public GameObject[] m_Sprite_Step_BG;
    /// <summary>
    /// Filled pips: the last presentStep of them are shown.
    /// </summary>
    public GameObject[] m_Sprite_Step;

    /// <summary>
    /// Mission data from the last UpdateData; null on the ads row.
    /// </summary>
    private RecvMissionInfo m_Info;

    /// <summary>
    /// Marks the ad-reward row; it switches SetData, OnButton_MissionComplete and Update to the ads
    /// path.
    /// </summary>
    private bool m_IsAds;

    /// <summary>
    /// Entry point used by the reuse scroll view to bind data to this cell.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        m_Group.SetActive(true);
        // CellData must be a UIListItem_MissionCellData; the as-cast yields null for any other
        // type and the field access then throws.
        m_Info = (CellData as UIListItem_MissionCellData).m_Info;
        m_IsAds = (CellData as UIListItem_MissionCellData).m_IsAds;
        // Runs after both fields are set because SetData branches on both m_Info and m_IsAds.
        SetData();
    }

    /// <summary>
    /// Rebuilds the whole row from m_Info and m_IsAds. The ads row is built when m_Info is null;
    /// otherwise the mission type picks a branch that hides all reward slots, fills step pips,
    /// reward slots, the title and the progress display. A final pass may replace the count label
    /// text for certain mission type strings.
    /// </summary>
    private void SetData()
    {
        // With neither mission info nor the ads flag, SetData changes nothing on the row.
        if (m_Info == null)
        {
            if (m_IsAds)
            {
                //광고 관련.
                m_Group_Compelte.SetActive(false);
                // The ads row has no steps and no claimed banner.
                m_Group_Step.SetActive(false);
                m_Sprite_Icon.spriteName = "Mission_Day";
                m_Label_Content.text = LocalizationManager.Instance.GetTextValue(21008, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                // The ads row shows only the gold reward; every other group is parked under
                // m_Transform_Waiting and hidden.
                m_Group_Reward_Gold.transform.parent = m_Transform_Reward;
                m_Group_Reward_Gold.SetActive(true);
                m_Group_Reward_Dia.transform.parent = m_Transform_Waiting;
                m_Group_Reward_Dia.SetActive(false);
                for (int i = 0; i < m_Group_Reward_Item.Length; i++)
                {
                    m_Group_Reward_Item[i].transform.parent = m_Transform_Waiting;
                    m_Group_Reward_Item[i].SetActive(false);
                }
                for (int i = 0; i < m_Group_Reward_Equip.Length; i++)
                {
                    m_Group_Reward_Equip[i].transform.parent = m_Transform_Waiting;
                    m_Group_Reward_Equip[i].SetActive(false);
                }
                for (int i = 0; i < m_Group_Reward_Unit.Length; i++)
                {
                    m_Group_Reward_Unit[i].transform.parent = m_Transform_Waiting;
                    m_Group_Reward_Unit[i].SetActive(false);
                }

                // The gold amount comes from the common info table row 903; if that row is
                // missing, the label stays empty.
                m_Label_Reward_Gold.text = string.Empty;
                commonInfo cmf = null;
                if (TableManager.Get().m_CommonInfoTable.GetData(903, out cmf))
                {
                    m_Label_Reward_Gold.text = cmf.param.ToString();
                }

                // Ready state: a full bar, no countdown text, a yellow label and the reward
                // button; m_Update off stops the countdown in Update.
                if (DataManager.Instance.m_RecvUserData.CheckMission_AdsTime())
                {
                    m_Label_Count.text = string.Empty;
                    m_Sprite_Percent.fillAmount = 1.0f;
                    m_Button_Reward.SetActive(true);
                    // Yellow count text marks a claimable row, the same colour the mission
                    // branches use.
                    m_Label_Count.color = new Color32(255, 255, 0, 255);
                    m_Update = false;
                }
                else
                {
                    // Waiting state: an empty bar and the remaining time as text; m_Update on lets
                    // Update refresh the text each second and switch to the ready state once
                    // CheckMission_AdsTime passes.
                    m_Button_Reward.SetActive(false);
                    m_Label_Count.text = DataManager.Instance.m_RecvUserData.GetMission_AdvTime_String();
                    m_Sprite_Percent.fillAmount = 0.0f;
                    m_Update = true;
                }

                m_Grid.enabled = true;
            }
        }
        else
        {
            // Defaults for a mission row: no reward button, white count text and an empty bar;
            // later steps change them only when the mission calls for it.
            m_Button_Reward.SetActive(false);
            m_Label_Count.color = new Color32(255, 255, 255, 255);
            m_Sprite_Percent.fillAmount = 0.0f;


            // Next free slot in the item, equip and unit arrays; each is incremented only when a
            // slot is used, so shown rewards stay packed from index 0.
            int m_icon_Reward_Item_Count = 0;
            int m_icon_Reward_Equip_Count = 0;
            int mReward_Unit_Count = 0;

            // Every reward group starts hidden under m_Transform_Waiting, so slots from earlier
            // data on this reused cell do not stay visible.
            m_Group_Reward_Gold.transform.parent = m_Transform_Waiting;
            m_Group_Reward_Gold.SetActive(false);
            m_Group_Reward_Dia.transform.parent = m_Transform_Waiting;
            m_Group_Reward_Dia.SetActive(false);
            for (int i = 0; i < m_Group_Reward_Item.Length; i++)
            {
                m_Group_Reward_Item[i].transform.parent = m_Transform_Waiting;
                m_Group_Reward_Item[i].SetActive(false);
            }
            for (int i = 0; i < m_Group_Reward_Equip.Length; i++)
            {
                m_Group_Reward_Equip[i].transform.parent = m_Transform_Waiting;
                m_Group_Reward_Equip[i].SetActive(false);
            }
            for (int i = 0; i < m_Group_Reward_Unit.Length; i++)
            {
                m_Group_Reward_Unit[i].transform.parent = m_Transform_Waiting;
                m_Group_Reward_Unit[i].SetActive(false);
            }

            // Exactly one of the three type branches runs; each reads its own table data (Daily,
            // Season or Achievement) and does nothing more when that data is null.
            if (m_Info.m_nType.Equals(CommonDefine.MissionType.Day))
            {
                m_Sprite_Icon.spriteName = "Mission_Day";
                if (m_Info.m_TableData_Daily != null)
                {
                    // totalStep 0 or below hides the pip group.
                    if (m_Info.m_TableData_Daily.totalStep > 0)
                    {
                        m_Group_Step.SetActive(true);
                        // Background pips 0 to totalStep-1 are shown and the rest hidden.
                        for (int i = 0; i < m_Sprite_Step_BG.Length; i++)
                        {
                            if (i < m_Info.m_TableData_Daily.totalStep)
                                m_Sprite_Step_BG[i].SetActive(true);
                            else
                                m_Sprite_Step_BG[i].SetActive(false);
                        }
                        for (int i = 0; i < m_Sprite_Step.Length; i++)
                        {
                            // Filled pips are lit from the end: with totalStep 5 and presentStep 2
                            // the threshold is 3, so pips 3 and 4 are shown and 0 to 2 hidden.
                            if (i >= m_Info.m_TableData_Daily.totalStep - m_Info.m_TableData_Daily.presentStep)
                            {
                                if (i < m_Sprite_Step.Length)
                                {
                                    m_Sprite_Step[i].SetActive(true);
                                }
                            }
                            else
                                m_Sprite_Step[i].SetActive(false);
                        }
                    }
                    else
                        m_Group_Step.SetActive(false);

                    // Each reward code is looked up in order: unit table, then equip table, then
                    // the codes 101 and 103, and otherwise it is treated as an item.
                    if (m_Info.m_TableData_Daily.rewardItem.Count > 0)
                    {
                        for (int i = 0; i < m_Info.m_TableData_Daily.rewardItem.Count; i++)
                        {
                            unitInfo unit_info = null;
                            // A code found in the unit table never falls through to the equip or
                            // item lookups, even when its model lookup fails; in that case the
                            // reward is not shown at all.
                            if (TableManager.Get().m_UnitInfoTable.GetData(m_Info.m_TableData_Daily.rewardItem[i].lValue, out unit_info))
                            {
                                modelInfo model_info = null;
                                if (unit_info != null && TableManager.Get().m_ModelInfoTable.GetData(unit_info.modelCode, out model_info))
                                {
                                    // The unit is shown by its model's modelCodeName sprite and
                                    // its localized unit name, with no amount.
                                    m_Group_Reward_Unit[mReward_Unit_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Unit[mReward_Unit_Count].SetActive(true);
                                    m_Icon_Reward_Unit[mReward_Unit_Count].spriteName = model_info.modelCodeName;
                                    m_Label_Reward_Unit[mReward_Unit_Count].text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Daily.rewardItem[i].lValue, LanguageDefine.Type.Unit, LanguageDefine.StringType.name);
                                    mReward_Unit_Count++;
                                }
                            }
                            else
                            {
                                equipInfo equip_info = null;
                                // Equip rewards show the equip icon, a background picked by grade,
                                // and the localized item name followed by " X" and the amount,
                                // e.g. "Name X3 ".
                                if (TableManager.Get().m_EquipInfoTable.GetData(m_Info.m_TableData_Daily.rewardItem[i].lValue, out equip_info))
                                {
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].SetActive(true);
                                    m_Icon_Reward_Equip[m_icon_Reward_Equip_Count].spriteName = equip_info.icon;
                                    m_Icon_Reward_EquipBG[m_icon_Reward_Equip_Count].spriteName = string.Format("Item_Bg_{0}", equip_info.grade);
                                    m_Label_Reward_Equip[m_icon_Reward_Equip_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Daily.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name),  m_Info.m_TableData_Daily.rewardItem[i].nValue);
                                    m_icon_Reward_Equip_Count++;
                                }
                                else
                                {
                                    // Code 101 fills the gold group and 103 the dia group; a
                                    // second reward with the same code overwrites the label of the
                                    // first.
                                    if (m_Info.m_TableData_Daily.rewardItem[i].lValue.Equals(101))
                                    {
                                        m_Group_Reward_Gold.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Gold.SetActive(true);
                                        m_Label_Reward_Gold.text = m_Info.m_TableData_Daily.rewardItem[i].nValue.ToString();
                                    }
                                    else if (m_Info.m_TableData_Daily.rewardItem[i].lValue.Equals(103))
                                    {
                                        m_Group_Reward_Dia.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Dia.SetActive(true);
                                        m_Label_Reward_Dia.text = m_Info.m_TableData_Daily.rewardItem[i].nValue.ToString();
                                    }
                                    else
                                    {
                                        // Any other code gets the next item slot, with the icon
                                        // from GetMailItemIconName and the same "Name X amount"
                                        // label as equip.
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].SetActive(true);
                                        m_Icon_Reward_Item[m_icon_Reward_Item_Count].spriteName = CommonDefine.UI.GetMailItemIconName((int)m_Info.m_TableData_Daily.rewardItem[i].lValue);
                                        m_Label_Reward_Item[m_icon_Reward_Item_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Daily.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_Info.m_TableData_Daily.rewardItem[i].nValue);
                                        m_icon_Reward_Item_Count++;
                                    }
                                }
                            }
                        }
                    }

                    // The title is the localized mission text keyed by the table row's code.
                    m_Label_Content.text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Daily.code, LanguageDefine.Type.Mission, LanguageDefine.StringType.name);

                    // The claimed banner follows m_bReward alone, independent of m_bCompelete.
                    m_Group_Compelte.SetActive(m_Info.m_bReward);

                    // Complete missions show the goal as both numbers, e.g. conditionValue 10
                    // gives "10/10", and a full bar.
                    if (m_Info.m_bCompelete)
                    {
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_TableData_Daily.conditionValue, m_Info.m_TableData_Daily.conditionValue);
                        m_Sprite_Percent.fillAmount = 1.0f;

                        // Only complete and not yet claimed missions get the reward button and the
                        // yellow count text.
                        if (!m_Info.m_bReward)
                        {
                            m_Button_Reward.SetActive(true);
                            m_Label_Count.color = new Color32(255, 255, 0, 255);
                        }
                    }
                    else
                    {
                        // Incomplete missions show count over goal; m_nCount 3 with conditionValue
                        // 10 gives "3/10".
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_nCount, m_Info.m_TableData_Daily.conditionValue);
                        // Both sides are cast to float so the fraction is not cut to 0 by integer
                        // division: 3 / 10 gives 0.3. conditionValue must be non-zero here.
                        float per = (float)m_Info.m_nCount / (float)m_Info.m_TableData_Daily.conditionValue;
                        m_Sprite_Percent.fillAmount = per;
                    }
                }
            }
            else if (m_Info.m_nType.Equals(CommonDefine.MissionType.Season))
            {
                // Same steps as the daily branch, reading m_TableData_Season.
                m_Sprite_Icon.spriteName = "Mission_Senson";
                if (m_Info.m_TableData_Season != null)
                {
                    if (m_Info.m_TableData_Season.totalStep > 0)
                    {
                        m_Group_Step.SetActive(true);
                        for (int i = 0; i < m_Sprite_Step_BG.Length; i++)
                        {
                            if (i < m_Info.m_TableData_Season.totalStep)
                                m_Sprite_Step_BG[i].SetActive(true);
                            else
                                m_Sprite_Step_BG[i].SetActive(false);
                        }
                        for (int i = 0; i < m_Sprite_Step.Length; i++)
                        {
                            // Same pip rule as the daily branch: the last presentStep of totalStep
                            // pips are lit.
                            if (i >= m_Info.m_TableData_Season.totalStep - m_Info.m_TableData_Season.presentStep)
                            {
                                if (i < m_Sprite_Step.Length)
                                {
                                    m_Sprite_Step[i].SetActive(true);
                                }
                            }
                            else
                                m_Sprite_Step[i].SetActive(false);
                        }
                    }
                    else
                        m_Group_Step.SetActive(false);

                    // Same lookup order as the daily branch: unit, equip, 101, 103, then item.
                    if (m_Info.m_TableData_Season.rewardItem.Count > 0)
                    {
                        for (int i = 0; i < m_Info.m_TableData_Season.rewardItem.Count; i++)
                        {
                            unitInfo unit_info = null;
                            if (TableManager.Get().m_UnitInfoTable.GetData(m_Info.m_TableData_Season.rewardItem[i].lValue, out unit_info))
                            {
                                modelInfo model_info = null;
                                if (unit_info != null && TableManager.Get().m_ModelInfoTable.GetData(unit_info.modelCode, out model_info))
                                {
                                    m_Group_Reward_Unit[mReward_Unit_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Unit[mReward_Unit_Count].SetActive(true);
                                    m_Icon_Reward_Unit[mReward_Unit_Count].spriteName = model_info.modelCodeName;
                                    m_Label_Reward_Unit[mReward_Unit_Count].text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Season.rewardItem[i].lValue, LanguageDefine.Type.Unit, LanguageDefine.StringType.name);
                                    mReward_Unit_Count++;
                                }
                            }
                            else
                            {
                                equipInfo equip_info = null;
                                if (TableManager.Get().m_EquipInfoTable.GetData(m_Info.m_TableData_Season.rewardItem[i].lValue, out equip_info))
                                {
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].SetActive(true);
                                    m_Icon_Reward_Equip[m_icon_Reward_Equip_Count].spriteName = equip_info.icon;
                                    m_Icon_Reward_EquipBG[m_icon_Reward_Equip_Count].spriteName = string.Format("Item_Bg_{0}", equip_info.grade);
                                    m_Label_Reward_Equip[m_icon_Reward_Equip_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Season.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_Info.m_TableData_Season.rewardItem[i].nValue);
                                    m_icon_Reward_Equip_Count++;
                                }
                                else
                                {
                                    if (m_Info.m_TableData_Season.rewardItem[i].lValue.Equals(101))
                                    {
                                        m_Group_Reward_Gold.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Gold.SetActive(true);
                                        m_Label_Reward_Gold.text = m_Info.m_TableData_Season.rewardItem[i].nValue.ToString();
                                    }
                                    else if (m_Info.m_TableData_Season.rewardItem[i].lValue.Equals(103))
                                    {
                                        m_Group_Reward_Dia.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Dia.SetActive(true);
                                        m_Label_Reward_Dia.text = m_Info.m_TableData_Season.rewardItem[i].nValue.ToString();
                                    }
                                    else
                                    {
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].SetActive(true);
                                        m_Icon_Reward_Item[m_icon_Reward_Item_Count].spriteName = CommonDefine.UI.GetMailItemIconName((int)m_Info.m_TableData_Season.rewardItem[i].lValue);
                                        m_Label_Reward_Item[m_icon_Reward_Item_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Season.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_Info.m_TableData_Season.rewardItem[i].nValue);
                                        m_icon_Reward_Item_Count++;
                                    }
                                }
                            }
                        }
                    }

                    // Title keyed by the season row's code.
                    m_Label_Content.text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Season.code, LanguageDefine.Type.Mission, LanguageDefine.StringType.name);

                    m_Group_Compelte.SetActive(m_Info.m_bReward);

                    if (m_Info.m_bCompelete)
                    {
                        // Same complete and incomplete display as the daily branch, using the
                        // season row's conditionValue.
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_TableData_Season.conditionValue, m_Info.m_TableData_Season.conditionValue);
                        m_Sprite_Percent.fillAmount = 1.0f;

                        if (!m_Info.m_bReward)
                        {
                            m_Button_Reward.SetActive(true);
                            m_Label_Count.color = new Color32(255, 255, 0, 255);
                        }
                    }
                    else
                    {
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_nCount, m_Info.m_TableData_Season.conditionValue);
                        float per = (float)m_Info.m_nCount / (float)m_Info.m_TableData_Season.conditionValue;
                        m_Sprite_Percent.fillAmount = per;
                    }
                }
            }
            else if (m_Info.m_nType.Equals(CommonDefine.MissionType.Achievement))
            {
                // Same steps as the daily branch, reading m_TableData_Achievement.
                m_Sprite_Icon.spriteName = "Mission_Achievemen";
                if (m_Info.m_TableData_Achievement != null)
                {
                    if(m_Info.m_TableData_Achievement.totalStep > 0)
                    {
                        m_Group_Step.SetActive(true);
                        for(int i = 0; i < m_Sprite_Step_BG.Length; i++)
                        {
                            if (i < m_Info.m_TableData_Achievement.totalStep)
                                m_Sprite_Step_BG[i].SetActive(true);
                            else
                                m_Sprite_Step_BG[i].SetActive(false);
                        }
                        for (int i = 0; i < m_Sprite_Step.Length; i++)
                        {
                            // Same pip rule: the last presentStep of totalStep pips are lit.
                            if (i >= m_Info.m_TableData_Achievement.totalStep - m_Info.m_TableData_Achievement.presentStep)
                            {
                                if (i < m_Sprite_Step.Length)
                                {
                                    m_Sprite_Step[i].SetActive(true);
                                }
                            }
                            else
                                m_Sprite_Step[i].SetActive(false);
                        }
                    }
                    else
                        m_Group_Step.SetActive(false);

                    // Same reward lookup order as the other branches.
                    if (m_Info.m_TableData_Achievement.rewardItem.Count > 0)
                    {
                        for (int i = 0; i < m_Info.m_TableData_Achievement.rewardItem.Count; i++)
                        {
                            unitInfo unit_info = null;
                            if (TableManager.Get().m_UnitInfoTable.GetData(m_Info.m_TableData_Achievement.rewardItem[i].lValue, out unit_info))
                            {
                                modelInfo model_info = null;
                                if (unit_info != null && TableManager.Get().m_ModelInfoTable.GetData(unit_info.modelCode, out model_info))
                                {
                                    m_Group_Reward_Unit[mReward_Unit_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Unit[mReward_Unit_Count].SetActive(true);
                                    m_Icon_Reward_Unit[mReward_Unit_Count].spriteName = model_info.modelCodeName;
                                    m_Label_Reward_Unit[mReward_Unit_Count].text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Achievement.rewardItem[i].lValue, LanguageDefine.Type.Unit, LanguageDefine.StringType.name);
                                    mReward_Unit_Count++;
                                }
                            }
                            else
                            {
                                equipInfo equip_info = null;
                                if (TableManager.Get().m_EquipInfoTable.GetData(m_Info.m_TableData_Achievement.rewardItem[i].lValue, out equip_info))
                                {
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].transform.parent = m_Transform_Reward;
                                    m_Group_Reward_Equip[m_icon_Reward_Equip_Count].SetActive(true);
                                    m_Icon_Reward_Equip[m_icon_Reward_Equip_Count].spriteName = equip_info.icon;
                                    m_Icon_Reward_EquipBG[m_icon_Reward_Equip_Count].spriteName = string.Format("Item_Bg_{0}", equip_info.grade);
                                    m_Label_Reward_Equip[m_icon_Reward_Equip_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Achievement.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_Info.m_TableData_Achievement.rewardItem[i].nValue);
                                    m_icon_Reward_Equip_Count++;
                                }
                                else
                                {
                                    if (m_Info.m_TableData_Achievement.rewardItem[i].lValue.Equals(101))
                                    {
                                        m_Group_Reward_Gold.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Gold.SetActive(true);
                                        m_Label_Reward_Gold.text = m_Info.m_TableData_Achievement.rewardItem[i].nValue.ToString();
                                    }
                                    else if (m_Info.m_TableData_Achievement.rewardItem[i].lValue.Equals(103))
                                    {
                                        m_Group_Reward_Dia.transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Dia.SetActive(true);
                                        m_Label_Reward_Dia.text = m_Info.m_TableData_Achievement.rewardItem[i].nValue.ToString();
                                    }
                                    else
                                    {
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].transform.parent = m_Transform_Reward;
                                        m_Group_Reward_Item[m_icon_Reward_Item_Count].SetActive(true);
                                        m_Icon_Reward_Item[m_icon_Reward_Item_Count].spriteName = CommonDefine.UI.GetMailItemIconName((int)m_Info.m_TableData_Achievement.rewardItem[i].lValue);
                                        m_Label_Reward_Item[m_icon_Reward_Item_Count].text = string.Format("{0} X{1} ", LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Achievement.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_Info.m_TableData_Achievement.rewardItem[i].nValue);
                                        m_icon_Reward_Item_Count++;
                                    }
                                }
                            }
                        }
                    }


                    // Title keyed by the achievement row's code.
                    m_Label_Content.text = LocalizationManager.Instance.GetTextValue(m_Info.m_TableData_Achievement.code, LanguageDefine.Type.Mission, LanguageDefine.StringType.name);

                    m_Group_Compelte.SetActive(m_Info.m_bReward);

                    if (m_Info.m_bCompelete)
                    {
                        // Same complete and incomplete display, using the achievement row's
                        // conditionValue.
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_TableData_Achievement.conditionValue, m_Info.m_TableData_Achievement.conditionValue);
                        m_Sprite_Percent.fillAmount = 1.0f;

                        if (!m_Info.m_bReward)
                        {
                            m_Button_Reward.SetActive(true);
                            m_Label_Count.color = new Color32(255, 255, 0, 255);
                        }
                    }
                    else
                    {
                        m_Label_Count.text = string.Format("{0}/{1}", m_Info.m_nCount, m_Info.m_TableData_Achievement.conditionValue);
                        float per = (float)m_Info.m_nCount / (float)m_Info.m_TableData_Achievement.conditionValue;
                        m_Sprite_Percent.fillAmount = per;
                    }
                }
            }


            // For the type strings "rankingGrade", "dungeonClear", "heroGrade" and "limitBreak",
            // the numeric count text is replaced by localized text 120 when complete and 119
            // otherwise. The bar and button set above stay as they are. The table row checked is
            // the first non-null one of daily, season and achievement, not the one picked by
            // m_nType.
            if(m_Info.m_TableData_Daily != null)
            {
                if(m_Info.m_TableData_Daily.type.Equals("rankingGrade") || m_Info.m_TableData_Daily.type.Equals("dungeonClear") || m_Info.m_TableData_Daily.type.Equals("heroGrade") || m_Info.m_TableData_Daily.type.Equals("limitBreak"))
                {
                    if (m_Info.m_bCompelete)
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(120, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                    else
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(119, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                }
            }
            else if(m_Info.m_TableData_Season != null)
            {
                if (m_Info.m_TableData_Season.type.Equals("rankingGrade") || m_Info.m_TableData_Season.type.Equals("dungeonClear") || m_Info.m_TableData_Season.type.Equals("heroGrade") || m_Info.m_TableData_Season.type.Equals("limitBreak"))
                {
                    if (m_Info.m_bCompelete)
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(120, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                    else
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(119, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                }
            }
            else if(m_Info.m_TableData_Achievement != null)
            {
                if (m_Info.m_TableData_Achievement.type.Equals("rankingGrade") || m_Info.m_TableData_Achievement.type.Equals("dungeonClear") || m_Info.m_TableData_Achievement.type.Equals("heroGrade") || m_Info.m_TableData_Achievement.type.Equals("limitBreak"))
                {
                    if (m_Info.m_bCompelete)
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(120, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                    else
                    {
                        m_Label_Count.text = LocalizationManager.Instance.GetTextValue(119, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    }
                }
            }


            // Runs after every reward group has been reparented for this data.
            m_Grid.enabled = true;
        }
    }

    /// <summary>
    /// Reward button handler. The ads row goes to the ad flow; any other row asks UIPanel_Mission
    /// to complete m_Info.
    /// </summary>
    public void OnButton_MissionComplete()
    {
        // The touch sound plays before either path runs.
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_IsAds)
            OnButton_ViewAds();
        else
        {
            // The request runs in the panel callback and only when the panel is found; otherwise
            // the click does nothing more.
            UI.GetPanel<UIPanel_Mission>((panel) =>
            {
                if (panel != null)
                {
                    panel.RequestMissionComplete(m_Info);
                }
            });
        }
    }

    /// <summary>
    /// Plays the daily mission ad and reports the view to the server. It does nothing but show
    /// toast 21011 while the ad time check fails.
    /// </summary>
    public void OnButton_ViewAds()
    {
        if (DataManager.Instance.m_RecvUserData.CheckMission_AdsTime())
        {
            // Without a GameAdsManager instance the click has no effect.
            if (GameAdsManager.Get() != null)
            {
                // The callback gets a success flag and a result code string.
                GameAdsManager.Get().Play(GameAdsManager.DAILYMISSION, (bool how, string code) =>
                {
                    if (how)
                    {
                        // The packet carries GameAdsManager.DAILYMISSION + 1, not the value passed
                        // to Play.
                        WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.DAILYMISSION + 1);
                    }
                    else
                    {
                        // When the result code is exactly "No ads", a message box opens and the
                        // view packet is still sent, as on success; any other failure only shows
                        // toast 21012.
                        if (code.Equals("No ads"))
                        {
                            UI.OpenMessageBox(10000, 21000, true);
                            WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.DAILYMISSION + 1);
                        }
                        else
                            UI.OpenToastNotice(21012);
                    }
                });
            }
        }
        else
        {
            UI.OpenToastNotice(21011);
        }
    }


    /// <summary>
    /// Static callback field of the ads manager's callback type, shared by all rows.
    /// </summary>
    private static GameAdsManager.AdsCallBack s_AdsCallBack;
    /// <summary>
    /// Seconds gathered since the countdown label was last refreshed.
    /// </summary>
    float currTime;
    /// <summary>
    /// Set by SetData on the ads row while the ad is still waiting; cleared once it becomes ready.
    /// </summary>
    private bool m_Update;
    /// <summary>
    /// Per-frame countdown for the ads row, active only while m_IsAds and m_Update are both set.
    /// </summary>
    private void Update()
    {
        if (m_IsAds)
        {
            if (m_Update)
            {
                if (!DataManager.Instance.m_RecvUserData.CheckMission_AdsTime())
                {
                    // Adds frame time until a second has passed, so the time string is rebuilt
                    // about once per second rather than every frame.
                    currTime += Time.deltaTime;
                    if (currTime >= 1.0f)
                    {
                        // Resetting to 0 rather than subtracting 1 drops any time over the second;
                        // the text is read fresh from the user data each time.
                        m_Label_Count.text = DataManager.Instance.m_RecvUserData.GetMission_AdvTime_String();
                        currTime = 0.0f;
                    }
                }
                else
                {
                    // Once the ad time check passes, the row switches to the same ready state that
                    // SetData builds, and the countdown stops.
                    m_Update = false;
                    m_Label_Count.text = string.Empty;
                    m_Sprite_Percent.fillAmount = 1.0f;
                    m_Button_Reward.SetActive(true);
                    m_Label_Count.color = new Color32(255, 255, 0, 255);
                }
            }
        }
    }


}


/// <summary>
/// Per-row data for UIListItem_Mission; an instance with null info and ads true makes the ad-reward
/// row.
/// </summary>
public class UIListItem_MissionCellData : IReuseCellData
{
    /// <summary>
    /// Position of the row, read and written through Index.
    /// </summary>
    public int m_Index;
    /// <summary>
    /// Mission shown by the row; null only for the ads row.
    /// </summary>
    public RecvMissionInfo m_Info;
    /// <summary>
    /// Defaults to false through the constructor's optional parameter.
    /// </summary>
    public bool m_IsAds;

    public UIListItem_MissionCellData(int index, RecvMissionInfo info, bool ads = false)
    {
        m_Index = index;
        m_Info = info;
        m_IsAds = ads;
    }

    public int Index
    {
        get { return m_Index; }
        set { this.m_Index = value; }
    }
}
