using System.Linq;
using UnityEngine;

// Shapes of the mail, mission, attendance, ranking, guild, explore and supply panels.
public static partial class PrefabShapes
{
    static T[] SocialChildren<T>(Component owner, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(name + i);
            go.transform.SetParent(owner.transform, false);
            var c = go.AddComponent<T>();
            EngineHost.FillSerializedFields(c);
            return c;
        }).ToArray();

    static GameObject[] SocialObjects(Component owner, string name, int count) =>
        Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(name + i);
            go.transform.SetParent(owner.transform, false);
            return go;
        }).ToArray();

    static readonly Shape[] Social =
    {
        Values("UIPanel_GrowUp_Mission", c =>
        {
            var p = (UIPanel_GrowUp_Mission)c;
            p.m_Group_Menu = SocialObjects(c, "Group_Menu", 5);
            p.m_Group_Text_bt = SocialChildren<UILabel>(c, "Group_Text_bt", 5);
            p.m_Group_Text_bg = SocialChildren<UILabel>(c, "Group_Text_bg", 5);
            foreach (UILabel label in p.m_Group_Text_bg)
                label.gameObject.AddComponent<UIEventTrigger>();
            p.m_Notices = SocialChildren<UILabel>(c, "Notice", 5);
            p.m_Clear = SocialObjects(c, "Clear", 5);
            p.m_Button_Final.gameObject.AddComponent<UIButtonScale>();
        }),
        Values("UIPanel_PVPRanking", c => ((UIPanel_PVPRanking)c).m_Prefabs_Ranking = Resources.Load<GameObject>("UI/OutGame/UIListItem_PVPRanking")),
        Values("UIPanel_PVPRanking_Info", c => SocialChildren<UILabel>(((UIPanel_PVPRanking_Info)c).m_Button_Edit.transform, "Label", 1)),
        Values("UIPanel_Explore", c => EngineHost.FillSerializedFields(((UIPanel_Explore)c).m_Object_HeroGrid.AddComponent<UIReuseGrid>())),
        Values("UISlot_DeckHero", c =>
        {
            var slot = Resources.Load<GameObject>("UI/OutGame/UISlotItem_DeckHero");
            if (slot.GetComponent<BoxCollider>() == null)
                slot.AddComponent<BoxCollider>();
            ((UISlot_DeckHero)c).m_SlotItem_DeckHero = slot;
        }),
    };
}
