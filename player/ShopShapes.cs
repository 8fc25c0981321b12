using System.Linq;
using UnityEngine;

// Shapes of the shop's prefabs.
public static partial class PrefabShapes
{
    static readonly Shape[] Shop =
    {
        // One tab button and label pair per shop tab: best, diamonds, resources, honor, packages.
        Values("UIPanel_Shop", c =>
        {
            var shop = (UIPanel_Shop)c;
            shop.m_Group_SelectButton = Enumerable.Range(0, 5).Select(i => Ensure(shop.transform, "Button_Select" + i)).ToArray();
            shop.m_Label_EventShop = ShopLabels(shop, "m_Label_EventShop", 5);
            shop.m_Label_EventShop_Select = ShopLabels(shop, "m_Label_EventShop_Select", 5);
        }),
        // The confirmation shows one layout at a time: an item's labels sit in its item group (a money's name in the money group, an equipment's in the
        // equip group), a package's in its package group (the limit title in the second info, the list's rows in the third).
        Values("UIPanel_Message_Shop", c =>
        {
            var p = (UIPanel_Message_Shop)c;
            foreach (var (part, group) in new (Component, GameObject)[] { (p.m_Label_Title_Item, p.m_Group_Item), (p.m_Label_Value_Item, p.m_Group_Item),
                (p.m_Group_Money.transform, p.m_Group_Item), (p.m_Group_Equip.transform, p.m_Group_Item), (p.m_Label_Name_Money, p.m_Group_Money),
                (p.m_Label_Name_Item, p.m_Group_Equip), (p.m_Label_Message_Item, p.m_Group_Equip), (p.m_Label_Title_Package, p.m_Group_Package),
                (p.m_Label_Value_Package, p.m_Group_Package), (p.m_Group_Package_Info_2.transform, p.m_Group_Package), (p.m_Group_Package_Info_3.transform, p.m_Group_Package),
                (p.m_Label_Package_Title_2, p.m_Group_Package_Info_2), (p.m_Transform_Package_3, p.m_Group_Package_Info_3) })
                part.transform.SetParent(group.transform, false);
        }),
        // The limit notice sits in its own group, which the cell hides and shows.
        Child("UIListItem_Shop", "Group_Limit/m_Label_Limit", "UILabel"),
        Values("UIListItem_Shop", c => ((UIListItem_Shop)c).m_Label_Limit = c.transform.Find("Group_Limit/m_Label_Limit").GetComponent<UILabel>()),
    };

    static UILabel[] ShopLabels(Component owner, string name, int count) =>
        Enumerable.Range(0, count).Select(i => Ensure(owner.transform, name + i)).Select(go => go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>()).ToArray();
}
