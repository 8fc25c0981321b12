using UnityEngine;

// Shapes the developer tools take for granted.
public static partial class PrefabShapes
{
    static readonly Shape[] ToolPrefabs =
    {
        // Monster models (Resources "Character/Mon_*") carry their Animator; the boss entrance asks it for an "Intro" state.
        Values("Transform", c =>
        {
            if (c.transform.parent == null && c.gameObject.name.StartsWith("Mon_") && c.GetComponent<Animator>() == null)
                EngineHost.FillSerializedFields(c.gameObject.AddComponent<Animator>());
        }),
    };
}
