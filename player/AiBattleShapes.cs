using System.Linq;
using UnityEngine;

// Shapes of the AI battle's deck panel, and the battle UI's hero death notices.
public static partial class PrefabShapes
{
    static readonly Shape[] AiBattle =
    {
        // The hero death notices rise and fade when a hero falls.
        Child("UIInGame", "objMyHeroDead", "TweenPosition", "TweenScale", "TweenAlpha"),
        Child("UIInGame", "objEnemyHeroDead", "TweenPosition", "TweenScale", "TweenAlpha"),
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
