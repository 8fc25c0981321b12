using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using ZALRANEX.JSON;

// The developer tools of the code, placed in the current scene as the Unity editor would: `tool <Name> [args]`.
public static class Tools
{
    public const string Usage = "tool UIEffEditorPlayer <script> [xml file] | AnimationEventTool <model code> [clip:time:function ...] | ProduceTest [boss code]"
        + " | HeroTalent_Test [key=value ...] | TestUnityScript | GameNetworkDebug | ErrorReciever | HUDFPS | DialogMain | SetResolution | ScreenRatio"
        + " | CreateTable <table> <json file> <out file> | FileCheck";

    public static string Run(string name, string[] args)
    {
        switch (name)
        {
            case "UIEffEditorPlayer": return PlayScript(args[0], args.Length > 1 ? args[1] : null);
            case "AnimationEventTool": return EventTool(long.Parse(args[0]), args.Skip(1).Select(ParseEvent).ToList());
            case "ProduceTest": return Describe(Produce(args.Length > 0 ? long.Parse(args[0]) : 0));
            case "HeroTalent_Test": return HeroTalent(args.Select(a => a.Split('=')).ToList());
            case "TestUnityScript": return Describe(Existing<TestUnityScript>() ?? Place<TestUnityScript>("TestUnityScript"));
            case "GameNetworkDebug": return Describe(NetworkDebug());
            case "ErrorReciever": return Describe(PlaceErrorReciever());
            case "HUDFPS": return Describe(Existing<HUDFPS>() ?? Place<HUDFPS>("HUDFPS"));
            case "DialogMain": return Describe(Dialog());
            case "SetResolution": return Describe(Resolution());
            case "ScreenRatio": return Describe(Existing<ScreenRatio>() ?? Place<ScreenRatio>("ScreenRatio", go => Child(go, "Camera", typeof(Camera))));
            case "CreateTable": return WriteTable(args[0], File.ReadAllText(args[1]), args[2]);
            case "FileCheck": return Describe(PlaceFileCheck());
            default: return Usage + "\n";
        }
    }

    static T Existing<T>() where T : Component => GameHost.Objects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

    // A root object carrying T, its serialized fields filled as the loader leaves them, the inspector values and prefab shapes set, then woken and started.
    public static T Place<T>(string name, Action<GameObject> inspector = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        EngineHost.FillSerializedFields(go.AddComponent<T>());
        inspector?.Invoke(go);
        PrefabShapes.Apply(go);
        go.SetActive(true);
        GameHost.Frames(1);
        return go.GetComponent<T>();
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
            EngineHost.FillSerializedFields(go.AddComponent(type));
        return go;
    }

    // UIEffEditorPlayer: plays a script by name through UIEffPlayerManager (stepped each frame by TutorialManager),
    // after adding the scripts of an effect editor file saved in the tutorialData format.
    public static string PlayScript(string name, string file = null)
    {
        if (file != null)
        {
            using var reader = new StreamReader(file);
            var data = (UIEffAllSaveData)new XmlSerializer(typeof(UIEffAllSaveData)).Deserialize(reader);
            UIEffAllSaveData.Get()._Save_list.InsertRange(0, data._Save_list);
        }
        UIEffPlayerManager.Get().play(name);
        return UIEffAllSaveData.Get()._Save_list.Any(s => s.name == name) ? "playing " + name + "\n" : "no script named " + name + "\n";
    }

    static ClipEventData ParseEvent(string text, int index)
    {
        string[] parts = text.Split(':');
        return new ClipEventData { _aniClipName = parts[0], _aniClipEventIndex = index, _clipEventTime = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), _clipEventFunction = parts[2] };
    }

    // AnimationEventTool: spawns the model under the tool camera; given events are saved as the editor saves them
    // (BinaryFormatter, Resources Animation/<model>_event) and read back through the game's loader.
    public static string EventTool(long modelCode, List<ClipEventData> events)
    {
        AnimationEventTool tool = AnimationEventTool.Instance ?? Place<AnimationEventTool>("AnimationEventTool");
        ToolCamera camera = Existing<ToolCamera>() ?? Place<ToolCamera>("ToolCamera", go => EngineHost.FillSerializedFields(go.AddComponent<Camera>()));
        if (tool.controller != null)
            tool.RemoveControll(modelCode);
        tool.CreateControll(modelCode, tool.startPos, Quaternion.identity);
        camera.target = tool.controller.transform;
        var sb = new StringBuilder(Describe(tool));
        if (events.Count == 0) return sb.ToString();
        string file = Path.Combine(EngineHost.ResourcesRoot, "Animation", tool.modelCodeName + "_event.bytes");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        TableManager.Get().m_aniEventManager.BinarySerialize(events, file);
        TableManager.Get().m_aniEventManager.LoadAnimationEventFile(tool.modelCodeName, loaded =>
        {
            sb.AppendLine("saved " + file + ", read back " + loaded.Count + ":");
            foreach (ClipEventData e in loaded)
                sb.AppendLine("  " + e._aniClipName + " " + e._clipEventTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + e._clipEventFunction);
        });
        return sb.ToString();
    }

    // ProduceTest: the main camera, the produce camera with its target pose, and the test object; then `tap ProduceTest LoadMap`,
    // `tap ProduceTest StartProduce`, `tap ProduceTest BossIntroEnd` stand for its three on-screen buttons.
    public static ProduceTest Produce(long bossCode)
    {
        ProduceTest test = Existing<ProduceTest>();
        if (test != null) return test;
        Camera main = Place<Camera>("Main Camera");
        main.transform.position = new Vector3(0, 10, -20);
        var produce = Place<PVEProduceCamera>("ProduceCamera", go =>
        {
            EngineHost.FillSerializedFields(go.AddComponent<Camera>());
            var camera = go.GetComponent<PVEProduceCamera>();
            camera.targetPosition = new Vector3(12, 4, -6);
            camera.targetRotation = new Vector3(10, -60, 0);
        });
        return Place<ProduceTest>("ProduceTest", go =>
        {
            var t = go.GetComponent<ProduceTest>();
            t.mainCamera = main;
            t.produceCamera = produce.GetComponent<Camera>();
            t.gameMap = null;
            t.bossCode = (int)(bossCode != 0 ? bossCode : TableManager.Get().m_MonsterInfoTable.dataMap.Keys.First());
        });
    }

    // HeroTalent_Test: keys and values as the inspector holds them, through Unity's serializer and back.
    public static string HeroTalent(List<string[]> pairs)
    {
        var talents = new HeroTalent_Test<string, string>();
        foreach (string[] pair in pairs)
        {
            talents.keys.Add(pair[0]);
            talents.values.Add(pair.Length > 1 ? pair[1] : "");
        }
        string json = JsonUtility.ToJson(talents);
        var back = JsonUtility.FromJson<HeroTalent_Test<string, string>>(json);
        return json + "\nread back " + back.keys.Count + " talents\n";
    }

    static GameNetworkDebug NetworkDebug() => Existing<GameNetworkDebug>() ?? Place<GameNetworkDebug>("GameNetworkDebug", go =>
    {
        var debug = go.GetComponent<GameNetworkDebug>();
        debug.bShowLog = true;
        debug.nMaxLine = 10;
    });

    // The Toast child is saved inactive in the prefab; the first error wakes it.
    static ErrorReciever PlaceErrorReciever() => Existing<ErrorReciever>() ?? Place<ErrorReciever>("ErrorReciever", go => Child(go, "Toast", typeof(Toast)).SetActive(false));

    static DialogMain Dialog()
    {
        // The dialog's text box is the prefab's child, saved hidden until a dialog plays.
        if (DialogUI.Get() == null)
            Place<DialogUI>("DialogUI", go =>
            {
                var ui = go.GetComponent<DialogUI>();
                UnityEngine.Object.DestroyImmediate(ui.textBox.gameObject);
                ui.textBox = Child(go, "CommunityTextBox", typeof(PveTextBox)).GetComponent<PveTextBox>();
                ui.textBox.gameObject.SetActive(false);
            });
        return Existing<DialogMain>() ?? Place<DialogMain>("DialogMain");
    }

    static SetResolution Resolution() => Existing<SetResolution>() ?? Place<SetResolution>("SetResolution", go =>
    {
        UIRoot root = Existing<UIRoot>();
        if (root != null)
            typeof(SetResolution).GetField("uiRoot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go.GetComponent<SetResolution>(), root);
    });

    // CreateTable: a JSON array of rows written by the game's table writer.
    public static string WriteTable(string table, string json, string outFile)
    {
        ZALRANEXTableType type = CreateTable.Get().SearchTable(table);
        CreateTable.Get().SetConvertToBinary(outFile, type, JSONArray.Parse(json));
        return table + " (" + type + "): " + new FileInfo(outFile).Length + " bytes to " + outFile + "\n";
    }

    // FileCheck reads the tables the start's table patch downloaded.
    public static FileCheck PlaceFileCheck() => Existing<FileCheck>() ?? Place<FileCheck>("FileCheck");

    // The tool's inspector: its fields, and the labels under it.
    public static string Describe(Component tool)
    {
        var sb = new StringBuilder("[" + tool.GetType().Name + "]\n");
        foreach (FieldInfo f in tool.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            object value = f.GetValue(tool);
            if (value is UnityEngine.Object o && !(value is Component)) value = o.name;
            else if (value is Component c) value = c.gameObject.name;
            sb.AppendLine("  " + f.Name + ": " + value);
        }
        foreach (Camera camera in tool.GetComponentsInChildren<Camera>(true))
            sb.AppendLine("  " + camera.gameObject.name + " camera: rect " + camera.rect + ", orthographicSize " + camera.orthographicSize);
        foreach (UIRoot root in tool.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(tool)).OfType<UIRoot>())
            sb.AppendLine("  " + root.gameObject.name + " manualHeight: " + root.manualHeight);
        foreach (UILabel label in tool.GetComponentsInChildren<UILabel>(true))
            if (!string.IsNullOrEmpty(label.text))
                sb.AppendLine("  " + label.gameObject.name + ": " + GameHost.Shown(label).Replace("\n", " / "));
        return sb.ToString();
    }
}
