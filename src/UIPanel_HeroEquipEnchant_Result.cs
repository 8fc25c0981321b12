/*
 * Shows an enchant result: the equipment slot and level indicator objects before and after. It
 * then reveals the icon, info and button groups one at a time, at half-second steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_HeroEquipEnchant_Result : UI_Panel
{ 
    public UISlot_HeroEquip m_Slot_HeroEquip = null;

    public UILabel m_Label_BeforeLevel = null;
    public UILabel m_Label_AfterLevel = null;

    public GameObject[] m_Object_Before = null;
    public GameObject[] m_Object_After = null;
    public GameObject m_Group_Icon = null;
    public GameObject m_Group_Info = null;
    public GameObject m_Group_Button = null;

    /// <summary>
    /// Position in the reveal chain. DelayShow calls ShowMenu and then increments it, so the icon
    /// appears at 0.5s, the info at 1.0s and the buttons at 1.5s, leaving the step at 3.
    /// </summary>
    private int m_Step = 0;
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0);
        m_Slot_HeroEquip.SetSlotEquipItem();
    }

    public void SetData(RecvEquipInfo info)
    {
        m_Group_Icon.SetActive(false);
        m_Group_Info.SetActive(false);
        m_Group_Button.SetActive(false);
        m_Slot_HeroEquip.SetSlotEquipItem();
        m_Slot_HeroEquip.Refresh_EquipInfo(info.GetData_Slot(), info.m_nEquipID);

        m_Step = 0;
        // Before lights m_nLevel - 1 objects and After lights m_nLevel. For example, level 3 turns
        // on Before 0–1 and After 0–2.
        for (int i = 0; i < m_Object_Before.Length; ++i)
        {
            if ((info.m_nLevel - 1) > i)
            {
                m_Object_Before[i].SetActive(true);
            }
            else
            {
                m_Object_Before[i].SetActive(false);
            }
        }
        for (int i = 0; i < m_Object_After.Length; ++i)
        {
            if (info.m_nLevel > i)
            {
                m_Object_After[i].SetActive(true);
            }
            else
            {
                m_Object_After[i].SetActive(false);
            }
        }

        int nSelectLevel = info.m_nLevel;
        m_Label_BeforeLevel.text = string.Format("Lv.{0}", info.m_Max_Level);
        m_Label_AfterLevel.text = string.Format("Lv.{0}", info.m_Max_Level);

        StartCoroutine(DelayShow(0.5f));
    }

    private IEnumerator DelayShow(float time)
    {
        yield return new WaitForSeconds(time);
        ShowMenu();
        m_Step += 1;
    }

    private void ShowMenu()
    {
        if (m_Step.Equals(0))
        {
            m_Group_Icon.SetActive(true);
            // Each step starts the next delay itself, which keeps the chain going until step 2
            // shows the buttons.
            StartCoroutine(DelayShow(0.5f));
        }
        else if (m_Step.Equals(1))
        {
            m_Group_Info.SetActive(true);
            StartCoroutine(DelayShow(0.5f));
        }
        else if (m_Step.Equals(2))
        {
            m_Group_Button.SetActive(true);
        }
    }
}
