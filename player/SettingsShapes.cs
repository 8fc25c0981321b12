/*
 * Adds PrefabShapes entries for the settings-side panels. The coupon and user-name panels have
 * their labels moved under their input objects. The help panel lists child paths with their
 * components, and the PvP ranking info panel gets a Template entry naming a resource path.
 */
using UnityEngine;

// Shapes of the settings, profile, coupon and help panels.
public static partial class PrefabShapes
{
    /// <summary>
    /// Both SetParent calls pass false, keeping each label's local transform under its new input
    /// parent.
    /// </summary>
    static readonly Shape[] Settings =
    {
        Values("UIPanel_Coupon", c => ((UIPanel_Coupon)c).m_couponLabel.transform.SetParent(((UIPanel_Coupon)c).m_input.transform, false)),
        Template("UIPanel_PVPRanking_Info", "m_DeckInfo_Prefabs", "UI/OutGame/UI_DeckInfo"),
        Child("UIPanel_Help", "m_Button/Label", "UILabel"),
        Child("UIPanel_Help", "m_Text/Label", "UILabel"),
        Child("UIPanel_Help", "m_Text", "UIEventTrigger"),
        Child("UIPanel_Help", "m_DescF/SubCategory", "UILabel"),
        Child("UIPanel_Help", "m_DescF/Title", "UILabel"),
        Child("UIPanel_Help", "m_DescF/Body", "UILabel"),
        Child("UIPanel_Help", "m_Desc", "UILabel"),
        Child("UIPanel_Help", "m_Desc/SubCategory", "UILabel"),
        Child("UIPanel_Help", "m_Desc/Body", "UILabel"),
        Values("UIPanel_SetUserName", c => ((UIPanel_SetUserName)c).m_Label_Name.transform.SetParent(((UIPanel_SetUserName)c).m_Input_Name.transform, false)),
    };
}
