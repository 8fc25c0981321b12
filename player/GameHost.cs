using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does the engine's part for the player and the tests: boots the game, runs frames, and stands in for the screen and touch.
public static class GameHost
{
    public static void Boot(params string[] serverUrls)
    {
        EngineHost.SceneLoader = Scenes.Build;
        // UI panel prefabs carry NGUI's UIPanel beside their UI_Panel.
        EngineHost.PrefabSetup = (path, go) =>
        {
            if (go.GetComponent<UI_Panel>() != null && go.GetComponent<UIPanel>() == null) go.AddComponent<UIPanel>();
            PrefabShapes.Apply(go);
        };
        var boot = new GameObject("GameFramework");
        boot.AddComponent<GameFramework>();
        PrefabShapes.Apply(boot);

        // What the boot scene's inspector holds: this machine's servers ("local", "local2" ..., each its own cdn), the table and
        // language patch on, no asset bundles (the project has none).
        for (int i = 0; i < serverUrls.Length; i++)
            DataManager.Instance.m_Server_List.servers.Add(new Server_Info { name = i == 0 ? "local" : "local" + (i + 1), game = serverUrls[i], cdn = serverUrls[i].TrimEnd('/') });
        ResourceManager.Get().m_UseAssetBundle = false;
        ResourceManager.Get().m_UseTablePatch = true;
        ResourceManager.Get().m_UseLanguagePatch = true;

        SceneManager.LoadScene("SceneLogin");
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
            Watch();
            Thread.Sleep(2);
        }
    }

    // What passes before a user looks again: a pop-up's text as it opens (a toast closes after 1.5 s, a tap runs longer) and each page the game opens.
    public static Action<string> Passing;
    static readonly string[] popups = new string[2];
    static int urlsSeen;
    static string[] facesShown = new string[0];

    static void Watch()
    {
        Popup(0, UI.GetPanel<UIPanel_ToastNotice>()?.m_Label_Message);
        Toast errorToast = ErrorReciever.Get() != null ? ErrorReciever.Get().GetComponentInChildren<Toast>() : null;
        Popup(1, errorToast != null ? errorToast.label : null);
        // A face plays for a second, less than a tap's frames: each is printed as it shows.
        string[] shown = Objects().SelectMany(go => go.GetComponents<UIInGameEmoticon>()).SelectMany(e => ShownFaces(e).Select(t => e.gameObject.name + ": " + Face(t))).ToArray();
        foreach (string face in shown.Except(facesShown))
            Passing?.Invoke(face);
        facesShown = shown;
        urlsSeen = Math.Min(urlsSeen, EngineHost.OpenedUrls.Count);
        while (urlsSeen < EngineHost.OpenedUrls.Count)
            Passing?.Invoke("opened: " + EngineHost.OpenedUrls[urlsSeen++]);
    }

    static void Popup(int which, UILabel label)
    {
        string text = label != null && label.gameObject.activeInHierarchy ? Shown(label) : null;
        if (!string.IsNullOrEmpty(text) && text != popups[which])
            Passing?.Invoke("popup: " + text);
        popups[which] = text;
    }

    // Runs frames as a user waits: while the busy indicator or the start's progress shows (until a question, the terms or the login), and then a little more.
    public static void Settle()
    {
        Frames(60);
        RunUntil(() => Find<UIPanel_Indicator>() == null && (LoadingManager.Get() == null || LoadingManager.Get().m_Login || Find<UIPanel_SelectServer>() != null || Find<UIPanel_Policy>() != null || Find<UIPanel_Message>() != null), 60f);
        Frames(30);
    }

    // As the application ends: OnApplicationQuit to every object (an open relay connection closes).
    public static void Quit()
    {
        foreach (GameObject go in Objects().ToArray())
            go.SendMessage("OnApplicationQuit");
    }

    // Runs frames until the condition holds or the time (real seconds) runs out; says whether it held.
    public static bool RunUntil(Func<bool> condition, float seconds = 20f)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            if (condition()) return true;
            Frames(1);
        }
        return condition();
    }

    public static IEnumerable<GameObject> Objects() => EngineHost.LiveObjects();

    public static T Find<T>() where T : Component => Objects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault(c => c.gameObject.activeInHierarchy);

    // A tap on a button whose onClick calls target.method(args).
    public static object Tap(string target, string method, params string[] args)
    {
        if (method == "set_value") args = new[] { string.Join(" ", args) };
        Component component = FindTarget(target, method) ?? throw new ArgumentException("nothing named " + target + " with " + method + " is on the screen");
        if (!component.gameObject.activeInHierarchy) throw new NotShown(target + " is not shown");
        MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .Where(m => m.Name == method && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue))
            .OrderBy(m => m.GetParameters().Length).First();
        object[] values = info.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        try
        {
            return info.Invoke(component, values);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            // As the engine does with an exception in a button's handler: logged, so the log callbacks (ErrorReciever) see it.
            EngineHost.Report(e);
            throw;
        }
    }

    // A tap on something that isn't shown: the screen can't be tapped there, so nothing happens.
    public sealed class NotShown : Exception
    {
        public NotShown(string message) : base(message) { }
    }

    // "Name#2" picks the second visible one of several (list cells); a hidden one is found only to say it isn't shown.
    static Component FindTarget(string target, string method)
    {
        int nth = target.Contains('#') ? int.Parse(target[(target.IndexOf('#') + 1)..]) : 1;
        target = target.Split('#')[0];
        var candidates = Objects().SelectMany(go => go.GetComponents<Component>())
            .Where(c => c != null && (c.GetType().Name == target || c.gameObject.name == target))
            .Where(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Any(m => m.Name == method))
            .ToList();
        return candidates.Where(c => c.gameObject.activeInHierarchy).Skip(nth - 1).FirstOrDefault() ?? candidates.FirstOrDefault(c => !c.gameObject.activeInHierarchy);
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value, true);
        if (type == typeof(GameObject)) return Objects().First(go => go.name == value);
        if (type == typeof(Transform)) return Objects().First(go => go.name == value).transform;
        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    // The visible panels and the text on their labels.
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        if (Find<GameWorldInterface>() != null && GameWorld.Get()?.GetGameManager() != null)
            sb.AppendLine("battle: " + GameWorld.Get().GetGameManager().eGameState);
        // The panels, the start's progress until the login, the battle's result screen and clock, the PVE battle screen with its result group and pause panel, the lobby's server notice
        // while its box shows, the dialog box (its speaker and line), the PVP battle's control box and emoticons, the result's today-bonus pop-up, and the battle's message box (its title and message).
        var sections = Objects().SelectMany(go => go.GetComponents<UI_Panel>().Cast<MonoBehaviour>().Concat(go.GetComponents<LoadingManager>().Where(l => !l.m_Login)).Concat(go.GetComponents<UIInGameResultTodayBonus>())
                .Concat(go.GetComponents<UIInGameResult>().Where(r => r.m_Group_Result.activeInHierarchy)).Concat(go.GetComponents<UIInGameTimer>()).Concat(go.GetComponents<PVEInGameUI>()).Concat(go.GetComponents<PVEPause>())
                .Concat(go.GetComponents<AlertNotice>().Where(a => a.box.activeInHierarchy)).Concat(go.GetComponents<PveTextBox>()).Concat(go.GetComponents<UIInGameControlBox>()).Concat(go.GetComponents<UIInGameEmoticon>()).Concat(go.GetComponents<UIInGameMessage>()))
            .SelectMany(p => p is PVEInGameUI pve ? new[] { (p.GetType().Name, p.transform), ("Group_Victory", pve._result_Victory.transform), ("Group_Defeat", pve._result_Defeat.transform) }
                : new[] { (p is UIInGameEmoticon ? p.gameObject.name : p.GetType().Name, p.transform) })
            .Where(s => s.Item2.gameObject.activeInHierarchy).ToList();
        var roots = sections.Select(s => s.Item2).ToHashSet();
        foreach (var (name, root) in sections)
        {
            sb.AppendLine("[" + name + "]");
            foreach (Component part in root.GetComponentsInChildren<Component>())
            {
                if (part is UILabel label && !string.IsNullOrEmpty(label.text) && Section(label.transform, roots) == root)
                    sb.AppendLine("  " + label.gameObject.name + ": " + Shown(label).Replace("\n", " / "));
                // A PVP unit card shows its unit and its cost as pictures; the count is what is left to deploy.
                else if (part is UIDeckCardDrag card && cardData.GetValue(card) is UnitCardData data)
                    sb.AppendLine("  " + card.gameObject.name + ": " + card.transform.Find("Sprite_Unit_Character").GetComponent<UISprite>().spriteName + " X" + data.m_nCount
                        + " cost " + card.transform.Find("Sprite_Unit_Cost").GetComponent<UISprite>().spriteName.Replace("Num_", ""));
            }
            // The emoticons have no text: the menu's icon, the open menu (Flag) and each face while it shows.
            if (root.GetComponent<UIInGameEmoticon>() is UIInGameEmoticon emoticon)
            {
                foreach (Transform shown in new[] { emoticon.Icon.transform, emoticon.Flag.transform }.Where(t => t.gameObject.activeInHierarchy))
                    sb.AppendLine("  " + shown.name);
                foreach (Transform face in ShownFaces(emoticon))
                    sb.AppendLine("  " + Face(face));
            }
        }
        return sb.ToString();
    }

    // A label's text as the screen shows it: NGUI draws its markup codes (colours, [-], [b], [c], [url=...] ...) instead of printing them (the stand-in's labels have no supportEncoding: NGUI's default, on).
    internal static string Shown(UILabel label) => System.Text.RegularExpressions.Regex.Replace(label.text, @"\[(?:[0-9a-f]{6}(?:[0-9a-f]{2})?|-|/?(?:[biusc]|sub|sup|url)|url=[^\]]*)\]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

    static readonly FieldInfo cardData = typeof(UIDeckCardDrag).GetField("m_data", BindingFlags.NonPublic | BindingFlags.Instance);
    static readonly Array faces = Enum.GetValues(typeof(UIInGameEmoticon).GetNestedType("FACE_TYPE", BindingFlags.NonPublic));
    static IEnumerable<Transform> ShownFaces(UIInGameEmoticon e) => e.SingleFace.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy);
    static string Face(Transform face) => face.name + ": " + faces.GetValue(int.Parse(face.name.Substring("Single_Face".Length)) - 1);

    // The nearest section a label is in: its labels are listed there only.
    static Transform Section(Transform t, HashSet<Transform> roots)
    {
        while (!roots.Contains(t)) t = t.parent;
        return t;
    }
}
