using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the game in-process as the player does, against its own server stand-in on a free local port.
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.Server Server;
    protected readonly string Url;

    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        UnityEngine.Debug.logEnabled = false;
    }

    protected GameTest(string startFile = null)
    {
        EngineHost.Reset();
        // A fresh install: no saved files (replays, receipts, patched tables) and no settings.
        foreach (string dir in Directory.GetDirectories(Application.persistentDataPath))
            Directory.Delete(dir, true);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            File.Delete(file);
        PlayerPrefs.DeleteAll();
        // As a new process would: no message boxes queued by an earlier test.
        ((System.Collections.IList)typeof(UI).GetField("m_MessageBox_List", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        int port = FreePort();
        Server = new GameServer.Server(startFile) { Quiet = true };
        Server.Start(port, FreePort());
        Url = "http://127.0.0.1:" + port + "/";
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        Server.Stop();
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    protected static void Until(Func<bool> condition, float seconds = 30f, string what = "the condition")
    {
        Assert.True(GameHost.RunUntil(condition, seconds), "timed out waiting for " + what + "\n" + GameHost.Show() + string.Join("\n", EngineHost.Errors));
    }

    protected static T Panel<T>() where T : Component => GameHost.Find<T>();

    protected static void Tap(string target, string method, params string[] args) => GameHost.Tap(target, method, args);

    // Boot as a start does: a first start asks before it downloads the tables and again before the language files, and the user agrees.
    protected void Boot()
    {
        GameHost.Boot(Url);
        while (GameHost.RunUntil(() => Panel<UIPanel_SelectServer>() != null || Panel<UIPanel_Policy>() != null || Panel<UIPanel_Login>() != null, 60f) && Panel<UIPanel_SelectServer>() != null)
            Tap("UIPanel_SelectServer", "OnButton_Message_Yes");
    }

    // Boot to the login screen, the terms accepted.
    protected void ToLogin()
    {
        Boot();
        Until(() => Panel<UIPanel_Policy>() != null || Panel<UIPanel_Login>() != null, what: "the terms or the login screen");
        if (Panel<UIPanel_Policy>() != null)
            Tap("UIPanel_Policy", "OnButton_PopupOK");
        Until(() => Panel<UIPanel_Login>() != null, what: "the login screen");
    }

    // Boot, log in as a guest and wait for the lobby.
    protected void ToLobby()
    {
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectGuest");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        GameHost.Frames(30);
    }
}
