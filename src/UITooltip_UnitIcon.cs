/*
 * Fills a small unit icon from a unit record: model sprite, job-class sprite, cost text, and a
 * marker shown when use is true. The record and all four widgets must be non-null.
 */
using UnityEngine;

public class UITooltip_UnitIcon : MonoBehaviour
{
    public UISprite m_Sprite_Unit;
    public UISprite m_Sprite_Class;
    public UILabel m_Label_Cost;
    public GameObject m_Object_Use;

    public void SetData(RecvUnitInfo unitInfo, bool use)
    {
        m_Sprite_Unit.spriteName = unitInfo.GetData_ModelCodeName();
        m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(unitInfo.GetData_Type(), false);
        m_Label_Cost.text = unitInfo.GetData_Cost().ToString();
        m_Object_Use.SetActive(use);
    }
}
