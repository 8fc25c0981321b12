/*
 * Extends the shared PrefabShapes tables with entries for the PVE world map, act and stage panels,
 * for the prefabs the battle loads by path, and for the roots of the PVE battle scene. Values
 * entries run a lambda on a component of the named type. Child entries pair a path below objects
 * of an owner type with component type names. Lengthen grows serialized array fields by making
 * placeholder children under their owner, and ApplyBelow passes each direct child back to Apply so
 * that the child's own entries run too. The root Transform entry chains the same way: it adds
 * components chosen by prefab name, then calls Apply again so their entries run.
 */
using System;
using System.Reflection;
using UnityEngine;

// Shapes of the PVE panels (world map, acts, stage) and of the PVE battle scene.
public static partial class PrefabShapes
{
    // Gives the named array fields `count` elements, the placeholder's own first and then blank children carrying the element's component.
    static void Lengthen(Component owner, int count, params string[] fields)
    {
        // Each named field is handled on its own, so fields of different element types can share
        // one call, as in the UIPanel_PVEAct entry.
        foreach (string name in fields)
        {
            // The field must be an instance field found on the owner's runtime type, public or
            // not; a name that isn't found leaves f null and the next line throws.
            FieldInfo f = owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // The field must have an array type; for any other type GetElementType returns null
            // and CreateInstance throws.
            Type element = f.FieldType.GetElementType();
            // A null array counts as empty, so every slot gets a new child.
            var old = (Array)f.GetValue(owner);
            // The new array has exactly count slots, so when the old array is longer its extra
            // entries drop out of the field while their objects stay in the hierarchy.
            Array array = Array.CreateInstance(element, count);
            for (int i = 0; i < count; i++)
            {
                // Old entries keep their index. Example: count 12 with an old array of length 1
                // keeps slot 0 and makes children for slots 1 to 11.
                if (old != null && i < old.Length)
                {
                    array.SetValue(old.GetValue(i), i);
                    continue;
                }
                // Children are named after the field plus the slot index, such as m_Object_Hero3,
                // and are attached directly under the owner with worldPositionStays false, so
                // their local transform starts at the default relative to it.
                var go = new GameObject(name + i);
                go.transform.SetParent(owner.transform, false);
                // GameObject and Transform slots take the blank child itself; any other element
                // type must be a Component, which is added to the child.
                if (element == typeof(GameObject))
                    array.SetValue(go, i);
                else if (element == typeof(Transform))
                    array.SetValue(go.transform, i);
                else
                {
                    Component c = go.AddComponent(element);
                    // New components get the same serialized-field filling that Scenes.Build gives
                    // every component it adds.
                    EngineHost.FillSerializedFields(c);
                    array.SetValue(c, i);
                }
            }
            // The field receives a new array object; anything still holding the old array does not
            // see the added slots.
            f.SetValue(owner, array);
        }
    }

    // Shapes of components that the owner's own shapes have just added below it.
    static void ApplyBelow(Component owner)
    {
        // Enumerating a Transform yields only its direct children, and Apply is called on each one
        // in turn.
        foreach (Transform child in owner.transform)
            Apply(child.gameObject);
    }

    // Prefabs loaded by path whose name is not their component's: prefab name -> the components it carries.
    static readonly (string name, Type[] components)[] PvePrefabs =
    {
        ("produce_", new[] { typeof(ProduceEvent) }),
        ("Button_Unit_Item", new[] { typeof(PVEButtonUnitItem), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView) }),
    };

    /// <summary>
    /// Several entries can target the same type name, as PVEUIManager and PVEInGameUI do with many
    /// Child entries followed by one Values entry each.
    /// </summary>
    static readonly Shape[] Pve =
    {
        // Three expedition hero slots per chapter; each chapter's name in the object that hides it, the scenario view's and the explore view's.
        Values("UIPanel_PVEWorldMap", c =>
        {
            var p = (UIPanel_PVEWorldMap)c;
            // The count is three per close-map texture: four textures give 12 slots in both
            // m_Object_Hero and m_Sprite_Hero.
            Lengthen(c, p.m_Texture_CloseMap.Length * 3, "m_Object_Hero", "m_Sprite_Hero");
            // m_Object_ChpterName, m_Label_ChpNameExp and m_Object_Explore must each have at least
            // as many entries as m_Label_ChapterName, or the indexing below throws.
            for (int i = 0; i < p.m_Label_ChapterName.Length; i++)
            {
                // SetParent with false keeps each label's local position, rotation and scale, now
                // measured from its new parent.
                p.m_Label_ChapterName[i].transform.SetParent(p.m_Object_ChpterName[i].transform, false);
                p.m_Label_ChpNameExp[i].transform.SetParent(p.m_Object_Explore[i].transform, false);
            }
        }),
        Values("UIPanel_PVEAct", c => Lengthen(c, 5, "m_Label_ActNames", "m_Object_Act_Open", "m_Object_Act_Close", "m_Object_Clear", "m_Transform_Pos", "m_Group_Act")),
        Values("Transform", c =>
        {
            // Only root objects count as loaded prefabs; every nested Transform returns here
            // unchanged.
            if (c.transform.parent != null)
                return;
            bool added = false;
            // Prefix matching means any name starting with produce_, such as produce_2, gets
            // ProduceEvent; a name matching several entries gets the components of all of them.
            foreach (var (name, components) in PvePrefabs)
                if (c.gameObject.name.StartsWith(name))
                    foreach (Type type in components)
                        if (c.GetComponent(type) == null)
                        {
                            // Only types the object lacks are added, so an existing component
                            // keeps its values.
                            EngineHost.FillSerializedFields(c.gameObject.AddComponent(type));
                            added = true;
                        }
            // Calling Apply again lets the entries for the newly added types run, such as the
            // Child entries for PVEButtonUnitItem. If Apply reaches this entry again, every listed
            // type is already present, so added stays false and no further Apply follows.
            if (added)
                Apply(c.gameObject);
            // A unit prefab without a hit effect leaves its reference empty (a blank placeholder names no effect).
            var unit = c.GetComponent<UnitController>();
            // This check runs for every root object, whether or not components were added above.
            if (unit != null && unit.m_effectHitObject != null && unit.m_effectHitObject.name == "m_effectHitObject")
                unit.m_effectHitObject = null;
        }),

        // ScenePVE: the ground the battle grid is walkable on (GameWorldMap asks Physics.CheckSphere on layer "Walkable").
        Values("BoxCollider", c =>
        {
            // Only a root object named Ground is changed; other box colliders, and any Ground that
            // has a parent, keep their values.
            if (c.gameObject.name != "Ground" || c.transform.parent != null)
                return;
            // The layer is looked up by name each time, so a layer named Walkable must exist in
            // the layer setup.
            c.gameObject.layer = LayerMask.NameToLayer("Walkable");
            ((BoxCollider)c).size = new Vector3(80f, 1f, 45f);
        }),
        Values("GameWorldInterface", c =>
        {
            // The test reads the active scene's name, so outside ScenePVE the component keeps
            // whatever mode it already has.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "ScenePVE")
                return;
            ((GameWorldInterface)c).m_eGameMode = ZALRANEXGameMode.GamePVE;
        }),
        Child("PVEUIManager", "FadeIn", "FadeIn", "TweenAlpha"),
        Child("PVEUIManager", "Toast", "Toast"),
        Child("PVEUIManager", "PVEGameUI", "PVEInGameUI"),
        Child("PVEUIManager", "PVEPause", "PVEPause"),
        Child("PVEUIManager", "CommunityTextBox", "PveTextBox"),
        Child("PVEUIManager", "UI_InGame_Message", "UIInGameMessage", "UIPanel"),
        Child("PVEUIManager", "SceneLoadingUI", "PVELoading"),
        Values("PVEUIManager", ApplyBelow),

        Child("PVEInGameUI", "Group_Top_Notice", "TweenAlpha"),
        Child("PVEInGameUI", "Group_Top_Notice/Label_Notice", "UILabel"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory"),
        Child("PVEInGameUI", "PVE_Result/Group_Defeat"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Reward/Label", "UILabel"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Reward/Label_Piece", "UILabel"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Button_Right/Button_Next", "UIButton"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Button_Left/Button_Camp", "UIButton"),
        Child("PVEInGameUI", "PVE_Result/Group_Defeat/Group_Button_Right/Button_Again", "UIButton"),
        Child("PVEInGameUI", "PVE_Result/Group_Defeat/Group_Button_Left/Button_Camp", "UIButton"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Reward/Group_Equipment/Sprite_Item", "UISprite"),
        Child("PVEInGameUI", "PVE_Result/Group_Victory/Group_Reward/Group_Item/Sprite_Item", "UISprite"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Top_Left/Group_Step_Title/Label_Step_Title", "UILabel"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Top_Rignt/Group_Button/Button_Pause", "UIButton"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Right/GroupSkill", "TweenPosition"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Center/Group_Mini_Notice/Label_Notice", "UILabel"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Center/Group_Step_Notice", "TweenAlpha", "TweenScale"),
        // The step banner runs on scaled time, so a pause (timeScale 0) holds it and the step's play starts after the resume.
        Values("PVEInGameUI", c =>
        {
            // Find's result is used without a null check, so the Group_Step_Notice path must
            // already exist below the panel; GetComponents<UITweener> covers both its TweenAlpha
            // and its TweenScale.
            foreach (UITweener tween in c.transform.Find("InGame_UI/Anchor_Center/Group_Step_Notice").GetComponents<UITweener>())
                tween.ignoreTimeScale = false;
        }),
        Child("PVEInGameUI", "InGame_UI/Anchor_Center/Group_Step_Notice/Sprite_Step/Sprite_Num", "UISprite"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Cost/Label_Cost_Num", "UILabel"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_0"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_1"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_2"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_3"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Empty/Card_Unit_None_4"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Right/SkillInfoLabelGroup"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Left/Group_Unit_Scroll/Parent_Prefab_Scroll_UnitList", "UIGrid"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Top_Left/Group_MyHero/Group_Character_Frame/Group_Frame_1", "PVEHeroTopItem", "TweenPosition"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Top_Left/Group_MyHero/Group_Character_Frame/Group_Frame_2", "PVEHeroTopItem", "TweenPosition"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Top_Left/Group_MyHero/Group_Character_Frame/Group_Frame_3", "PVEHeroTopItem", "TweenPosition"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Right/GroupSkill/Button_Hero_Skill_1", "UISkillIcon"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Right/GroupSkill/Button_Hero_Skill_2", "UISkillIcon"),
        Child("PVEInGameUI", "InGame_UI/Anchor_Bottom_Right/GroupSkill/Button_Hero_Skill_3", "UISkillIcon"),
        Values("PVEInGameUI", ApplyBelow),

        Child("UISkillIcon", "Sprite_Hero_Gauge", "UISprite"),
        Child("UISkillIcon", "Sprite_Rink_Skill"),
        Child("UISkillIcon", "Sprite_Click_Effect", "TweenScale", "TweenAlpha"),
        Child("UISkillIcon", "Mask/Sprite_Button_Effect", "TweenPosition"),
        Child("UISkillIcon", "Mask/Sprite_Hero_Character", "UISprite"),
        Child("UISkillIcon", "Mask/Sprite_Hero_CharacterBG", "UISprite"),
        Child("UISkillIcon", "m_objCoolTime/Label_Time", "UILabel"),

        Child("PVEHeroTopItem", "Group_Type/Sprite_Type_Class", "UISprite"),
        Child("PVEHeroTopItem", "Group_Death"),
        Child("PVEHeroTopItem", "Sprite_Effect", "UISprite"),
        Child("PVEHeroTopItem", "Sprite_Character", "UISprite"),

        Child("PVEButtonUnitItem", "Label_Num", "UILabel"),
        Child("PVEButtonUnitItem", "Group_Cost/Label_Cost", "UILabel"),
        Child("PVEButtonUnitItem", "Group_Type/Sprite_Type_Class", "UISprite"),
        Child("PVEButtonUnitItem", "Group_Unit_Character/Sprite_Unit_Char", "UISprite"),
        Child("PVEButtonUnitItem", "ImpossibleBG"),
        Child("PVEButtonUnitItem", "Group_Dath"),
        Child("PVEButtonUnitItem", "Sprite_Click_Effect", "TweenAlpha", "TweenScale"),

        Child("PVEPause", "Group_Button/Button_Sound/Button_Sound_ON/Sprite_ON", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Sound/Button_Sound_OFF/Sprite_OFF", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Effect_Sound/Button_Sound_ON/Sprite_ON", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Effect_Sound/Button_Sound_OFF/Sprite_OFF", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Vibrate/Button_Vibrate_ON/Sprite_ON", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Vibrate/Button_Vibrate_OFF/Sprite_OFF", "UISprite"),
        Child("PVEPause", "Group_Button/Button_Sound/Button_Sound_ON", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Sound/Button_Sound_OFF", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Effect_Sound/Button_Sound_ON", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Effect_Sound/Button_Sound_OFF", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Vibrate/Button_Vibrate_ON", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Vibrate/Button_Vibrate_OFF", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Continue", "UIButton"),
        Child("PVEPause", "Group_Button/Button_Give_Up", "UIButton"),

        Child("PveTextBox", "Group_TextBox", "TweenAlpha"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Right/Group_Right/Label_Text", "UILabel", "TypewriterEffect"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Right/Group_Right/Label_Name", "UILabel"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Right/Group_Right/Sprite_Button_Next", "UIButton"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Right/Group_Right/Sprite_Character", "UITexture"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Right/Group_Right_Small/Sprite_Character", "UITexture"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Left/Group_Left/Label_Text", "UILabel", "TypewriterEffect"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Left/Group_Left/Label_Name", "UILabel"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Left/Group_Left/Sprite_Button_Next", "UIButton"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Left/Group_Left/Sprite_Character", "UITexture"),
        Child("PveTextBox", "Group_TextBox/Anchor_Bottom_Left/Group_Left_Small/Sprite_Character", "UITexture"),
        Child("PveTextBox", "Group_TextBox/Sprite_Black"),
        Child("PveTextBox", "Group_TextBox/Anchor_Top_Rignt/SkipButton", "UIButton"),
    };
}
