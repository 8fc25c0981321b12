using UnityEngine;

// Shapes of the opening story and the tutorial.
public static partial class PrefabShapes
{
    static readonly Shape[] Tutorial =
    {
        // A story cutscene prefab ("UI_Produce/produce_*") holds the picture its produce data fades in.
        Child("ProduceEvent", "Texture_Story", "UITexture"),
    };
}
