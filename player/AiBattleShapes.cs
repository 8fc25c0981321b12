using System.Linq;
using UnityEngine;

// Shapes of the AI battle's stage cells and deck panel, and the battle UI's hero death notices.
public static partial class PrefabShapes
{
    static readonly Shape[] AiBattle =
    {
        // The hero death notices rise and fade when a hero falls.
        Child("UIInGame", "objMyHeroDead", "TweenPosition", "TweenScale", "TweenAlpha"),
        Child("UIInGame", "objEnemyHeroDead", "TweenPosition", "TweenScale", "TweenAlpha"),
        // A stage cell's reset count sits in its reset object, which the cell hides when no reset is left to show.
        Values("UIListItem_Aibattle", c => ((UIListItem_Aibattle)c).m_Label_Reset.transform.SetParent(((UIListItem_Aibattle)c).m_Object_Reset.transform, false)),
        Child("UIPanel_DeckMode_AI", "m_Object_HeroGrid", "UIReuseGrid"),
        Child("UIPanel_DeckMode_AI", "m_Object_UnitGrid", "UIReuseGrid"),
        Child("UIPanel_DeckMode_AI", "m_Object_CrestGrid", "UIReuseGrid"),
        // The deck page sits in the panel itself; its slot rows are deeper than the placeholder fill reaches.
        Values("UIPanel_DeckMode_AI", c =>
        {
            UI_DeckInfo info = ((UIPanel_DeckMode_AI)c).m_DeckInfo;
            foreach (Component slot in new Component[] { info.m_SlotDeckHero, info.m_SlotDeckUnit, info.m_SlotDeckCrest })
            {
                EngineHost.FillSerializedFields(slot);
                foreach (var f in slot.GetType().GetFields().Where(f => f.FieldType.IsArray && f.FieldType.GetElementType().IsSubclassOf(typeof(Component))))
                    FillSlots(slot, f.Name);
            }
            Apply(info.gameObject);
        }),
    };
}
