using System.Linq;
using UnityEngine;

// Shapes of the start path's scenes and prefabs.
public static partial class PrefabShapes
{
    static readonly Shape[] Start =
    {
        Child("LoadingSceneDescription", "Label_Name", "UILabel"),
        Child("LoadingSceneDescription", "Label_Text", "UILabel"),
        Values("LoadingScene", c => ((LoadingScene)c).m_longCharacterCode = new long[] { 1001100, 1002200, 1003100 }),
        // The lobby's nine hints (gold full, free gacha, world map, mission, supply, hero, unit, guild, AI battle), each fading in by a TweenAlpha.
        Values("UIPanel_MainUI", c => ((UIPanel_MainUI)c).m_ConditionalHelp_Obj = Enumerable.Range(0, 9).Select(i =>
        {
            var hint = new GameObject("ConditionalHelp" + i);
            hint.transform.SetParent(c.transform, false);
            var fade = new GameObject("Tween");
            fade.transform.SetParent(hint.transform, false);
            EngineHost.FillSerializedFields(fade.AddComponent<TweenAlpha>());
            return hint;
        }).ToArray()),
        // The lobby's guild name sits on the guild icon, which it hides when the player has no guild.
        Values("UIPanel_MainUI", c => ((UIPanel_MainUI)c).m_Label_GuildName.transform.SetParent(((UIPanel_MainUI)c).m_Sprite_GuildIcon.transform, false)),
        // The start's box shows one group at a time: the server list, or the message with its title, text and buttons.
        Values("UIPanel_SelectServer", c =>
        {
            var p = (UIPanel_SelectServer)c;
            p.m_Grid.transform.SetParent(p.m_Group_SelectServer.transform, false);
            foreach (Component part in new Component[] { p.m_Label_Title, p.m_Label_Message, p.m_Button_Message_Single.transform, p.m_Button_Message_Couple.transform })
                part.transform.SetParent(p.m_Group_Message.transform, false);
        }),
        // The lobby's scrolling server notice fades its box in and out, the tween's end calling Onfinish (which hides it after a fade-out);
        // the box is saved hidden until a notice plays.
        Child("AlertNotice", "box", "TweenAlpha"),
        Values("AlertNotice", c =>
        {
            var notice = (AlertNotice)c;
            EventDelegate.Add(notice.box.GetComponent<TweenAlpha>().onFinished, new EventDelegate(notice, "Onfinish"));
            notice.box.SetActive(false);
        }),
        // The lobby scene holds the PVP lobby panel, hidden, under its UI Root: the direct battle's RegisterOK finds it there by name.
        Values("UIRoot", c =>
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "SceneMainMenu" || c.transform.Find("UIPanel_PVPBattleLobby") != null)
                return;
            var lobby = (GameObject)Object.Instantiate(Resources.Load("UI/OutGame/UIPanel_PVPBattleLobby"), c.transform);
            lobby.name = "UIPanel_PVPBattleLobby";
            lobby.SetActive(false);
        }),
        // The message box prefab is saved inactive: it wakes when first shown, under UI Root, where its Awake reads its parent.
        Values("UIPanel_Message", c => { if (c.transform.parent == null) c.gameObject.SetActive(false); }),
        // The boot scene's sound manager holds its two sources.
        Values("SoundManager", c =>
        {
            AudioSource Source(string name)
            {
                var go = new GameObject(name);
                go.transform.SetParent(c.transform, false);
                return go.AddComponent<AudioSource>();
            }
            var sound = (SoundManager)c;
            sound.m_BGMSource ??= Source("BGM");
            sound.m_EffectSource ??= Source("Effect");
        }),
    };
}
