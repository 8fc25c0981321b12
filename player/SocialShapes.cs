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
        // The notice board: each kind's label and picture sit in its view, each row's title label in its menu (a row cloned past the third is
        // found by it), and each list label is tapped.
        Values("UIPanel_Notice_1", c =>
        {
            var p = (UIPanel_Notice_1)c;
            foreach (var (part, view) in new (Component, GameObject)[] { (p.m_Label_Attendance, p.m_Attendance), (p.m_Label_ImageEvent, p.m_Image_Event),
                (p.m_Texture_ImageEvent, p.m_Image_Event), (p.m_Label_ButtonEvent, p.m_Button_Event), (p.m_Texture_ButtonEvent, p.m_Button_Event), (p.m_Label_TextEvent, p.m_Text_Event) })
                part.transform.SetParent(view.transform, false);
            for (int i = 0; i < p.m_Group_Menu.Length; i++)
            {
                p.m_Group_Text_bt[i].transform.SetParent(p.m_Group_Menu[i].transform, false);
                p.m_Group_Text_bg[i].gameObject.AddComponent<UIEventTrigger>();
            }
            // The attendance board is the attendance view's own panel: it wakes (and joins the UI's panels) when the board first shows that view, and hides with it.
            p.m_Attendance.SetActive(false);
            Object.Instantiate(Resources.Load("UI/OutGame/UIPanel_Attendance"), p.m_Attendance.transform).name = "UIPanel_Attendance";
        }),
        // A mission cell's reward icons and labels sit in their reward groups, which it shows only for the rewards the mission gives.
        Values("UIListItem_Mission", c =>
        {
            var m = (UIListItem_Mission)c;
            m.m_Label_Reward_Gold.transform.SetParent(m.m_Group_Reward_Gold.transform, false);
            m.m_Label_Reward_Dia.transform.SetParent(m.m_Group_Reward_Dia.transform, false);
            foreach (var (parts, groups) in new (Component[], GameObject[])[] { (m.m_Icon_Reward_Item, m.m_Group_Reward_Item), (m.m_Label_Reward_Item, m.m_Group_Reward_Item),
                (m.m_Icon_Reward_Equip, m.m_Group_Reward_Equip), (m.m_Icon_Reward_EquipBG, m.m_Group_Reward_Equip), (m.m_Label_Reward_Equip, m.m_Group_Reward_Equip),
                (m.m_Icon_Reward_Unit, m.m_Group_Reward_Unit), (m.m_Label_Reward_Unit, m.m_Group_Reward_Unit) })
                for (int i = 0; i < parts.Length; i++)
                    parts[i].transform.SetParent(groups[i].transform, false);
        }),
        Values("UIPanel_PVPRanking", c => ((UIPanel_PVPRanking)c).m_Prefabs_Ranking = Resources.Load<GameObject>("UI/OutGame/UIListItem_PVPRanking")),
        Values("UIPanel_PVPRanking_Info", c => SocialChildren<UILabel>(((UIPanel_PVPRanking_Info)c).m_Button_Edit.transform, "Label", 1)),
        // The clan panel's tab labels sit on their buttons and its views in their tab groups; in the info tab, the clan's info and the master's settings in their own groups.
        Values("UIPanel_Guild", c =>
        {
            var p = (UIPanel_Guild)c;
            UIGuild_Info info = p.m_Guild_Info;
            foreach (var (view, group) in new[] { (p.m_Guild_Join.transform, p.m_Group_Join), (p.m_Guild_Make.transform, p.m_Group_GuildMake), (p.m_Guild_Chat.transform, p.m_Group_Chat),
                (info.transform, p.m_Group_Info), (p.m_Group_GuildInfo.transform, info.gameObject), (p.m_Group_GuildSetting.transform, info.gameObject) })
                view.SetParent(group.transform, false);
            for (int i = 0; i < p.m_Label_Tab.Length; i++)
            {
                p.m_Label_Tab[i].transform.SetParent(p.m_Button_Tab[i].transform, false);
                p.m_Label_Tab_Select[i].transform.SetParent(p.m_Button_Tab_Select[i].transform, false);
            }
            foreach (Component part in new Component[] { info.m_Sprite_Icon_Info, info.m_Label_JoinState_Info, info.m_Label_Notice_Info, info.m_Object_Right_Info.transform })
                part.transform.SetParent(p.m_Group_GuildInfo.transform, false);
            foreach (Component part in new Component[] { info.m_Sprite_Icon_Master, info.m_Object_Auto_Master.transform, info.m_Object_Manual_Master.transform, info.m_Label_Info_Master,
                info.m_Label_Notice_Master, info.m_Input_Info_Master, info.m_Input_Notice_Master })
                part.transform.SetParent(p.m_Group_GuildSetting.transform, false);
        }),
        // The guild list's empty-list message sits in its info object, which the list hides when it holds guilds.
        Values("UIGuild_Join", c => ((UIGuild_Join)c).m_Label_Info_Right.transform.SetParent(((UIGuild_Join)c).m_Object_Info_Right.transform, false)),
        // A guild member row's last-active time sits in its member group, which a join request's row hides.
        Values("UIListItem_GuildUser", c => ((UIListItem_GuildUser)c).m_Label_Time.transform.SetParent(((UIListItem_GuildUser)c).m_Group_GuileMember.transform, false)),
        // The supply panel's slot list sits in its slots tab's group, its draw list in its draw tab's.
        Values("UIPanel_Supply", c =>
        {
            var p = (UIPanel_Supply)c;
            p.m_Supply_Grid.transform.SetParent(p.m_Group_Supply_Normel.transform, false);
            p.m_Gacha_Grid.transform.SetParent(p.m_Group_Supply_Hero.transform, false);
        }),
        // A supply draw cell's payment offers: icon, title and cost.
        Values("UIListItem_Supply", c =>
        {
            foreach (GameObject pay in ((UIListItem_Supply)c).paymentType)
                Kids(pay.transform, "Sprite_Gold/icon:UISprite", "Label_Title:UILabel", "Sprite_Gold/costLabel:UILabel");
        }),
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
