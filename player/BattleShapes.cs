using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Shapes of the PVP/AI battle scene (SceneGamePlay), its replay scene and their panels.
public static partial class PrefabShapes
{
    // Prefabs that InGameResourceFactory pools carry its item: units and map objects a UnitController, effects a
    // GameEffectController, the battle UI's hp bar, floating texts and mana text their own scripts.
    static Dictionary<string, Type> battlePooled;

    static Dictionary<string, Type> BattlePooled => battlePooled ??= Names(GameUnitEnum.Get(), typeof(UnitController))
        .Concat(Names(GameMapObjectEnum.Get(), typeof(UnitController))).Concat(Names(GameEffectEnum.Get(), typeof(GameEffectController)))
        .Concat(Enum.GetNames(typeof(UIInGame).GetNestedType("PREFABS", BindingFlags.NonPublic)).Where(n => n != "Max")
            .Select(n => (n, n == "UI_InGame_HpBar" ? typeof(UIHpBarControl) : n == "UI_InGame_Heal_Plus" ? typeof(UIInGameManaPlus) : typeof(UIDamageText))))
        .Append(("UI_InGame_Card_Unit", typeof(UIDeckCardDrag)))
        .GroupBy(e => e.Item1).ToDictionary(g => g.Key, g => g.First().Item2);

    // Named children a pooled prefab's script finds in its Awake, made before the script is added.
    static readonly Dictionary<Type, (string path, string[] components)[]> PooledChildren = new()
    {
        [typeof(UIHpBarControl)] = new[] { "Group_Hero_Me", "Group_Unit_Me", "Group_Hero_enemy", "Group_Unit_enemy", "Group_Boss" }
            .SelectMany(g => new[] { (g + "/Sprite_Hp", new[] { "UISprite" }), (g + "/Sprite_Num", new[] { "UISprite" }), (g + "/Sprite_Hp_Gray", new[] { "UISprite" }),
                (g + "/Sprite_Target_Effect", new[] { "TweenAlpha", "TweenScale" }) }).ToArray(),
        [typeof(UIDeckCardDrag)] = new[] { ("Sprite_Click_Effect", new[] { "TweenScale", "TweenAlpha" }), ("Sprite_Unit_Character", new[] { "UISprite" }),
            ("Sprite_Type_Class", new[] { "UISprite" }), ("Sprite_Death", new[] { "UISprite" }), ("Sprite_Cost", new[] { "UISprite" }), ("Sprite_Cost_None", new[] { "UISprite" }),
            ("Sprite_Unit_Cost", new[] { "UISprite" }), ("Sprite_CoolTime/Sprite_Gauge", new[] { "UISprite" }), ("Sprite_CoolTime/Label_Time", new[] { "UILabel" }) },
        [typeof(UIDamageText)] = new[] { ("", new[] { "TweenPosition", "TweenAlpha", "TweenScale", "UILabel" }), ("AddBG", new string[0]) },
    };

    // Makes named children ("path:Component,Component"), in order, under the owner.
    static void Kids(Component owner, params string[] specs)
    {
        foreach (string spec in specs)
        {
            string[] parts = spec.Split(':');
            GameObject child = Ensure(owner.transform, parts[0]);
            foreach (string name in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                if (child.GetComponent(Scenes.FindType(name)) == null) EngineHost.FillSerializedFields(child.AddComponent(Scenes.FindType(name)));
        }
    }

    static void AddPooled(GameObject go, Type type)
    {
        foreach (var (path, components) in PooledChildren.GetValueOrDefault(type, new (string, string[])[0]))
        {
            GameObject child = path == "" ? go : Ensure(go.transform, path);
            foreach (string name in components)
                if (child.GetComponent(Scenes.FindType(name)) == null) EngineHost.FillSerializedFields(child.AddComponent(Scenes.FindType(name)));
        }
        EngineHost.FillSerializedFields(go.AddComponent(type));
    }

    // Fills an array field's empty slots (grown to length if given) with blank children carrying the element's component.
    static void FillSlots(Component owner, string field, int length = 0)
    {
        var array = (Array)owner.GetType().GetField(field).GetValue(owner);
        Type element = array.GetType().GetElementType();
        if (array.Length < length)
        {
            var grown = Array.CreateInstance(element, length);
            Array.Copy(array, grown, array.Length);
            owner.GetType().GetField(field).SetValue(owner, array = grown);
        }
        for (int i = 0; i < array.Length; i++)
            if (array.GetValue(i) == null)
            {
                Component c = Ensure(owner.transform, field + i).AddComponent(element);
                EngineHost.FillSerializedFields(c);
                array.SetValue(c, i);
            }
    }

    static IEnumerable<(string, Type)> Names(InGameResourceEnum e, Type type) => e.m_ResourceInfo.Values.Select(p => (p.Substring(p.LastIndexOf('/') + 1), type));

    static readonly Shape[] BattleScene =
    {
        // The replay scene's world interface plays a saved game.
        Values("GameWorldInterface", c => ((GameWorldInterface)c).ReplayMode |= UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGameReplay"),
        // The battle scene's world interface is a network game; the tutorial, the guide matches and the AI battle make it single.
        Values("GameWorldInterface", c =>
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGamePlay")
                ((GameWorldInterface)c).m_eMultiType = ZALRANEXNetworkGamePlayType.Multi;
        }),
        Child("GameWorldInterface", "MainCamera0", "Camera"),
        Child("GameWorldInterface", "MainCamera1", "Camera"),
        Child("GameWorldInterface", "tutoCamera", "Camera"),
        Child("UIInGame", "objMyHeroDead/Label", "UILabel"),
        Child("UIInGame", "objEnemyHeroDead/Label", "UILabel"),
        Child("UIInGame", "objSystemNotify/Label", "UILabel"),
        Child("UIInGame", "objSystemNotify", "TweenScale", "TweenAlpha"),
        Values("UIPVPBattleSearch_Hero", EngineHost.FillSerializedFields),
        // The battle's control box: mana gauge, unit cards, hero skill buttons and hero deploy buttons.
        Values("UIInGameManaGaugeBar", c => Kids(c, new[] { "Label_Cost:UILabel", "Sprite_Gauge:UISprite", "Sprite_Gauge/Sprite_Gauge_Live:UISprite", "Group_Bar_Small:UIGrid" }
            .Concat(Enumerable.Range(1, 40).Select(i => "Group_Bar_Small/Sprite_Bar_" + i + ":")).ToArray())),
        // The skill info's texts sit in its window, which it hides when no message plays.
        Values("UIInGameSkillInfoLabel", c =>
        {
            var info = (UIInGameSkillInfoLabel)c;
            foreach (Component part in new Component[] { info.m_spriteWindow, info.m_title, info.m_text })
                part.transform.SetParent(info.m_window.transform, false);
        }),
        Values("UIInGameUnitDeckControll", c => Kids(c, "Group_Unit_Scroll/Parent_Scroll_UnitList:UIGrid")),
        Values("UISkillIconManager", c =>
        {
            foreach (string b in new[] { "Button_Hero_Skill_1", "Button_Hero_Skill_2", "Button_Hero_Skill_3" })
                Kids(c, b + "/Sprite_Hero_Gauge:UISprite", b + "/Sprite_Rink_Skill:", b + "/Sprite_Click_Effect:TweenScale,TweenAlpha", b + "/Mask/Sprite_Button_Effect:TweenPosition",
                    b + "/Mask/Sprite_Hero_Character:UISprite", b + "/Mask/Sprite_Hero_CharacterBG:UISprite", b + ":UISkillIcon", b + "/m_objCoolTime/Label_Time:UILabel");
        }),
        Values("UIHeroIconMainManager", c =>
        {
            foreach (string b in new[] { "Button_Hero_Frame_1", "Button_Hero_Frame_2", "Button_Hero_Frame_3" })
                Kids(c, b + "/Sprite_Hero_Character:UISprite", b + "/Sprite_Hero_Character_Bg:UISprite", b + "/Sprite_Hero_Bg:UISprite", b + "/Sprite_Death:UISprite",
                    b + "/Group_Type/Sprite_Type_Class_1:UISprite", b + ":UIHeroIconMain");
        }),
        Values("UIInGameCoreObjectGage", c =>
        {
            FillSlots(c, "GateGageSprite");
            FillSlots(c, "GateGageHitEffect");
            foreach (UIInGameHpHitEffect hit in ((UIInGameCoreObjectGage)c).GateGageHitEffect)
                foreach (Type t in new[] { typeof(TweenAlpha), typeof(TweenScale) })
                    if (hit.GetComponent(t) == null) hit.gameObject.AddComponent(t);
            if (c.GetComponent<TweenAlpha>() == null) c.gameObject.AddComponent<TweenAlpha>();
        }),
        // The result's today-bonus popup is its own scene object (it loads its reward tables in its Start, before the result hides it).
        Values("UIInGameResult", c =>
        {
            var result = (UIInGameResult)c;
            var bonus = EngineHost.LiveObjects().Select(go => go.GetComponent<UIInGameResultTodayBonus>()).FirstOrDefault(b => b != null && b.transform.parent == null);
            if (bonus == null || c.transform.parent != null) return;
            UnityEngine.Object.DestroyImmediate(result.objTodayBonus.gameObject);
            UnityEngine.Object.DestroyImmediate(bonus.m_gameResult.gameObject);
            result.objTodayBonus = bonus;
            bonus.m_gameResult = result;
        }),
        Child("UIPanel_Today_Bonus_Info", "", "UIPanel"),
        // The scene's today bonus: its gold labels sit in their gold groups, which it shows only when that gold was won.
        Values("UIInGameResultTodayBonus", c =>
        {
            var bonus = (UIInGameResultTodayBonus)c;
            if (c.transform.parent != null) return;
            bonus.labelWinGoldGain.transform.SetParent(bonus.objWinGoldGain.transform, false);
            bonus.labelPlayGoldGain.transform.SetParent(bonus.objPlayGoldGain.transform, false);
        }),
        // A history entry has four enchant pips per hero.
        Values("UIListItem_Score", c =>
        {
            foreach (string side in new[] { "User", "Enemy" })
                for (int i = 1; i <= 3; i++)
                    FillSlots(c, "m_Sprite_" + side + "Hero_" + i + "_Enchant", 4);
        }),
        // The detailed result: four enchant pips per hero, a framed slot with its Fin/MVP marks per deck unit (the table's count) on each side, and its graphs' bars:
        // six for the heroes, one per unit of both sides; four hero pages.
        Values("UIPanel_DetailResult", c =>
        {
            foreach (string side in new[] { "Player", "Enemy" })
                for (int i = 1; i <= 3; i++)
                    FillSlots(c, "m_" + side + "_Hero" + i + "_Limit", 4);
            int units = Math.Max(5, CommonDefine.CommonInfo.GetDeckUnitSlotCount());
            Lengthen(c, units, "m_Player_Unit_Level", "m_Enemy_Unit_Level", "m_Player_Unit_Icon", "m_Enemy_Unit_Icon", "m_Sprite_PlayerUnit_Icon_u", "m_Sprite_EnemyUnit_Icon_u",
                "m_Player_Unit_Frame", "m_Enemy_Unit_Frame", "m_Player_Unit_Frame_u", "m_Enemy_Unit_Frame_u", "m_Player_Unit_Fin", "m_Enemy_Unit_Fin", "m_Player_Unit_MVP", "m_Enemy_Unit_MVP");
            foreach (string frames in new[] { "m_Player_Unit_Frame", "m_Enemy_Unit_Frame", "m_Player_Unit_Frame_u", "m_Enemy_Unit_Frame_u" })
                foreach (GameObject frame in (GameObject[])c.GetType().GetField(frames).GetValue(c))
                    if (frame.GetComponent<UISprite>() == null) frame.AddComponent<UISprite>();
            Lengthen(c, units * 2, "m_Label_Num_u", "m_Sprite_Graph_u", "m_TweenHeight_Unit", "m_Graph_u0");
            Lengthen(c, 6, "m_Label_Num", "m_Sprite_Graph", "m_TweenHeight_Hero", "m_Graph_h0");
            Lengthen(c, 4, "m_Hero_Page_Select");
        }),
        // The emoticons: the player's own menu (icon, face flag) and the rival's copy, each with its four faces.
        Child("UIInGameEmoticon", "Flag", "TweenScale"),
        Child("UIInGameEmoticon", "SingleFace/Single_Face1", "TweenAlpha", "TweenRotation", "TweenPosition", "TweenScale"),
        Child("UIInGameEmoticon", "SingleFace/Single_Face2", "TweenAlpha", "TweenRotation", "TweenPosition", "TweenScale"),
        Child("UIInGameEmoticon", "SingleFace/Single_Face3", "TweenAlpha", "TweenRotation", "TweenPosition", "TweenScale"),
        Child("UIInGameEmoticon", "SingleFace/Single_Face4", "TweenAlpha", "TweenRotation", "TweenPosition", "TweenScale"),
        Values("UIInGameEmoticon", c => ((UIInGameEmoticon)c).m_bEnemy = c.gameObject.name == "UIInGameEmoticon_Enemy"),
        // A face is saved hidden: it shows while it plays.
        Values("UIInGameEmoticon", c => { foreach (Transform face in ((UIInGameEmoticon)c).SingleFace.transform) face.gameObject.SetActive(false); }),
        Values("UIPanel_PVPBattleSearchGameScene", c => { if (c.GetComponent<TweenAlpha>() == null) c.gameObject.AddComponent<TweenAlpha>(); }),
        // The battle maps (Resources "Map/Map_<name>") have walkable ground over the whole 80 x 45 grid.
        Values("Transform", c =>
        {
            if (c.transform.parent == null && c.gameObject.name.StartsWith("Map_") && c.transform.Find("Ground") == null)
            {
                var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Walkable") };
                ground.AddComponent<BoxCollider>().size = new Vector3(80, 1, 45);
                ground.transform.SetParent(c.transform, false);
            }
            if (c.transform.parent == null && c.GetComponent<InGameResourceFactoryItem>() == null && BattlePooled.TryGetValue(c.gameObject.name, out Type type))
                AddPooled(c.gameObject, type);
            // The result's today-bonus stars (Resources "UI/UI_InGame_TodayBonusStar" and "_1") carry their script.
            if (c.transform.parent == null && c.gameObject.name.StartsWith("UI_InGame_TodayBonusStar") && c.GetComponent<UIInGameTodayBonusStar>() == null)
                EngineHost.FillSerializedFields(c.gameObject.AddComponent<UIInGameTodayBonusStar>());
        }),
    };
}
