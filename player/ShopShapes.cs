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
        // The limit notice sits in its own group, which the cell hides and shows.
        Child("UIListItem_Shop", "Group_Limit/m_Label_Limit", "UILabel"),
        Values("UIListItem_Shop", c => ((UIListItem_Shop)c).m_Label_Limit = c.transform.Find("Group_Limit/m_Label_Limit").GetComponent<UILabel>()),
    };

    static UILabel[] ShopLabels(Component owner, string name, int count) =>
        Enumerable.Range(0, count).Select(i => Ensure(owner.transform, name + i)).Select(go => go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>()).ToArray();
}
