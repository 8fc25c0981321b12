using UnityEngine;

// Shapes of the start path's scenes and prefabs.
public static partial class PrefabShapes
{
    static readonly Shape[] Start =
    {
        Child("LoadingSceneDescription", "Label_Name", "UILabel"),
        Child("LoadingSceneDescription", "Label_Text", "UILabel"),
        Values("LoadingScene", c => ((LoadingScene)c).m_longCharacterCode = new long[] { 1001, 1002, 1003 }),
    };
}
