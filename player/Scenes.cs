/*
 * Rebuilds a named scene from a fixed table rather than from a scene file. Each listed root object
 * is created inactive, given its components by type name, filled, and shaped through
 * PrefabShapes.Apply. The roots are switched on only after every one of them exists. FindType
 * turns the table's component names into types across three assemblies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The scenes as the editor would save them: each scene's root objects, the components they carry and their scene settings.
public static class Scenes
{
    /// <summary>
    /// Keys are scene names; each value lists root objects in creation order, with the component
    /// type names to add. An empty name list, as for UI_Effect_victory, yields a bare object.
    /// </summary>
    static readonly Dictionary<string, (string name, string[] components)[]> Table = new Dictionary<string, (string, string[])[]>
    {
        ["SceneLogin"] = new[] { ("UI Root", new[] { "UIRoot" }), ("Patcher", new[] { "Patcher" }), ("LoadingManager", new[] { "LoadingManager" }) },
        ["SceneLoading"] = new[] { ("UI Root", new[] { "UIRoot" }), ("LoadingScene", new[] { "LoadingScene" }) },
        ["SceneMainMenu"] = new[] { ("UI Root", new[] { "UIRoot" }), ("UI_CharacterManager", new[] { "UI_CharacterManager" }), ("TutorialUi", new[] { "TutorialUi" }), ("AlertNotice", new[] { "AlertNotice" }),
            ("UI_DirectBattle", new[] { "UI_DirectBattle" }) },
        ["ScenePVE"] = new[] { ("Main Camera", new[] { "Camera" }), ("ProduceCamera", new[] { "Camera", "PVEProduceCamera" }), ("UI Root", new[] { "UIRoot" }), ("Ground", new[] { "BoxCollider" }),
            ("GameWorldInterface", new[] { "GameWorldInterface" }), ("EffectSystem", new[] { "GameEffectSystem" }), ("CinemaManager", new[] { "CinemaEvent" }),
            ("UI_Effect_victory", new string[0]), ("UI_Effect_Defeated", new string[0]),
            ("PVEGame", new[] { "PVEGame", "PVEStage", "PVEMapManager", "PVEGameUnit" }), ("PVEUIManager", new[] { "PVEUIManager" }) },
        ["SceneGamePlay"] = new[] { ("Main Camera", new[] { "Camera" }), ("UI Root", new[] { "UIRoot" }), ("GameWorldInterface", new[] { "GameWorldInterface" }),
            ("EffectSystem", new[] { "GameEffectSystem" }), ("UIInGame", new[] { "UIInGame" }), ("InGameInputManager", new[] { "InGameInputManager" }),
            ("UIInGameCoreObjectGage", new[] { "UIInGameCoreObjectGage" }), ("UIInGameMessage", new[] { "UIInGameMessage" }), ("UI_InGame_TodayBonus", new[] { "UIInGameResultTodayBonus" }), ("UIInGameResult", new[] { "UIInGameResult" }), ("UIInGameControlBox", new[] { "UIInGameControlBox" }), ("TutorialUi", new[] { "TutorialUi" }),
            ("UIInGameTimer", new[] { "UIInGameTimer", "TweenColor" }), ("UIInGameEmoticon", new[] { "UIInGameEmoticon" }), ("UIInGameEmoticon_Enemy", new[] { "UIInGameEmoticon" }) },
        ["SceneGameReplay"] = new[] { ("Main Camera", new[] { "Camera" }), ("UI Root", new[] { "UIRoot" }), ("GameWorldInterface", new[] { "GameWorldInterface" }),
            ("EffectSystem", new[] { "GameEffectSystem" }), ("UIInGame", new[] { "UIInGame" }), ("UIInGameReplayControl", new[] { "UIInGameReplayControl" }),
            ("UIInGameCoreObjectGage", new[] { "UIInGameCoreObjectGage" }), ("UIInGameMessage", new[] { "UIInGameMessage" }), ("UI_InGame_TodayBonus", new[] { "UIInGameResultTodayBonus" }), ("UIInGameResult", new[] { "UIInGameResult" }) },
    };

    public static void Build(string scene)
    {
        // An unknown scene name throws before any object is made, so nothing is left half built.
        if (!Table.TryGetValue(scene, out var roots))
            throw new ArgumentException("no such scene: " + scene);
        var made = new List<GameObject>();
        foreach (var (name, components) in roots)
        {
            var go = new GameObject(name);
            // Unity holds back Awake and OnEnable for components on an inactive object, so no
            // component starts up before all roots exist and have been shaped.
            go.SetActive(false);
            foreach (string typeName in components)
            {
                // Components are added in listed order, so ProduceCamera gets Camera before
                // PVEProduceCamera.
                Type type = FindType(typeName);
                var c = go.AddComponent(type);
                EngineHost.FillSerializedFields(c);
            }
            // Shapes are applied only once every listed component is on the root, so entries for
            // any of them can run.
            PrefabShapes.Apply(go);
            made.Add(go);
        }
        // Activation follows table order, so earlier roots wake first.
        foreach (var go in made)
            go.SetActive(true);
    }

    public static Type FindType(string name)
    {
        // Lookup order is the assembly defining GameFramework by bare name, then the UnityEngine
        // assembly with the UnityEngine. prefix, then the assembly defining UIRoot; the first
        // match wins. Example: Camera, if the first assembly has no such type, is tried as
        // UnityEngine.Camera. A name found nowhere throws.
        return typeof(GameFramework).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name) ?? typeof(UIRoot).Assembly.GetType(name)
            ?? throw new ArgumentException("no such type: " + name);
    }
}
