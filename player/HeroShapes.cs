using System.Linq;
using UnityEngine;

// Shapes of the hero, equipment, unit and deck panels and their list cells.
public static partial class PrefabShapes
{
    static T[] Many<T>(Component owner, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(name + i);
            go.transform.SetParent(owner.transform, false);
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }).ToArray();

    static GameObject[] Objects(Component owner, string name, int count) => Many<Transform>(owner, name, count).Select(t => t.gameObject).ToArray();

    // Cells nested deeper than the placeholder fill reaches get their own fields filled.
    static Shape Filled(string owner) => Values(owner, c => EngineHost.FillSerializedFields(c));

    // A panel prefab saved inactive: its Awake and OnEnable run when it is first shown, after it is marked visible.
    static Shape Inactive(string owner) => Values(owner, c => c.gameObject.SetActive(false));

    // A prefab held in a field is loaded, not placed: only its copies are on the screen (its own parts are shaped as it loads).
    static Shape Template(string owner, string field, string path) => Values(owner, c =>
    {
        var f = c.GetType().GetField(field);
        var prefab = Resources.Load<GameObject>(path);
        if (f.GetValue(c) is GameObject placeholder && placeholder != prefab) Object.DestroyImmediate(placeholder);
        f.SetValue(c, prefab);
    });

    static readonly Shape[] Hero =
    {
        Inactive("UIPanel_HeroEnchant"),
        Inactive("UIPanel_HeroOmnipotence_Change"),
        Filled("UITooltip_HeroItemIcon"),
        Filled("UITooltip_UnitIcon"),
        Filled("UITooltip_HeroSkillIcon"),
        Child("UIPanel_HeroOmnipotence_Change", "m_Prefab_HeroToken", "UISlotItem_HeroToken"),
        Values("UIListItem_Hero", c => ((UIListItem_Hero)c).m_Object_Limit = Objects(c, "m_Object_Limit", 4)),
        Values("UISlotItem_DeckHero", c => ((UISlotItem_DeckHero)c).m_Object_Limit = Objects(c, "m_Object_Limit", 4)),
        Child("UITooltip_HeroInfo", "m_Button_Enchant", "UISprite", "UIButtonScale"),
        // The hero-token count shows only in the not-owned group.
        Values("UITooltip_HeroInfo", c => ((UITooltip_HeroInfo)c).m_Label_NeedGetHeroToken.transform.SetParent(((UITooltip_HeroInfo)c).m_Group_NoHero.transform, false)),
        Values("UIPanel_Tooltip_Item", c => ((UIPanel_Tooltip_Item)c).m_Label_HeroStatus = Many<UILabel>(c, "m_Label_HeroStatus", 7)),
        Child("UIPanel_Tooltip_Item", "m_Button_Enchant", "UIButtonScale"),
        Child("UIPanel_Tooltip_Item", "m_Button_Equip", "UIButtonScale"),
        Child("UIPanel_Tooltip_Item", "m_Button_Unequip", "UIButtonScale"),
        Child("UISlot_HeroEquip", "m_Prefab_HeroEquip", "UISlotItem_HeroEquip"),
        Child("UIPanel_HeroEquipLevelUP", "m_Prefab_HeroEquip", "UISlotItem_HeroEquip"),
        Child("UIPanel_HeroEquipLevelUP_Result", "m_Prefab_HeroEquip", "UISlotItem_HeroEquip"),
        Child("UIPanel_HeroEquipDivision", "m_Prefab_HeroEquip", "UISlotItem_HeroEquip"),
        Values("UIPanel_HeroEquipDivision", c =>
        {
            var panel = (UIPanel_HeroEquipDivision)c;
            panel.m_Group_Use = Objects(c, "m_Group_Use", 10);
            panel.m_Button_Minus = Objects(c, "m_Button_Minus", 10);
            panel.m_Transform_SlotItem = Many<Transform>(c, "m_Transform_SlotItem", 10);
        }),
        Child("UISlot_HeroTemper", "m_Prefab_HeroTemper", "UISlotItem_HeroTemper"),
        Child("UISlot_Item", "m_Prefab_Item", "UISlotItem_Item"),
        Child("UISlot_UnitUpgradeMaterial", "m_Prefab_Unit_UpgradeMaterial", "UISlotItem_UnitUpgradeMaterial"),
        Values("UISlot_HeroEquip", c =>
        {
            var slot = (UISlot_HeroEquip)c;
            slot.m_Object_Enchant_PointBG = Objects(c, "m_Object_Enchant_PointBG", 20);
            slot.m_Object_Enchant_Point = Objects(c, "m_Object_Enchant_Point", 20);
        }),
        // An upgrade slot's unit, levels, time and progress sit in its in-use group, which it hides when the slot is empty.
        Values("UIUnitManage_UnitUpgrade", c =>
        {
            var slot = (UIUnitManage_UnitUpgrade)c;
            foreach (Component part in new Component[] { slot.m_Sprite_Unit, slot.m_Sprite_Upgrade, slot.m_Label_Upgrade, slot.m_Label_Percent, slot.m_Label_Before_Level, slot.m_Label_After_Level })
                part.transform.SetParent(slot.m_Group_Use.transform, false);
        }),
        Template("UIPanel_DeckMode", "m_DeckInfo_Prefabs", "UI/OutGame/UI_DeckInfo"),
        Child("UISlot_DeckHero", "m_SlotItem_DeckHero", "UISlotItem_DeckHero"),
        Child("UISlot_DeckUnit", "m_SlotItem_DeckUnit", "UISlotItem_DeckUnit"),
        Child("UISlot_DeckCrest", "m_SlotItem_DeckCrest", "UISlotItem_DeckCrest"),
        Child("UIPanel_DeckMode", "m_Object_HeroGrid", "UIReuseGrid"),
        Child("UIPanel_DeckMode", "m_Object_UnitGrid", "UIReuseGrid"),
        Child("UIPanel_DeckMode", "m_Object_CrestGrid", "UIReuseGrid"),
    };
}
