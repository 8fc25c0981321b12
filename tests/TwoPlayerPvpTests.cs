using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// PVP between two people: two players, each its own process of the player (src keeps static state), matched by the relay.
public class TwoPlayerPvpTests : GameTest
{
    // One player process fed typed lines; each round runs frames and reads the screen back through `show`.
    sealed class PlayerProcess : IDisposable
    {
        readonly Process process;
        readonly object gate = new();
        StringBuilder reading;
        int shows, screens;
        public string Screen = "";

        public PlayerProcess(string url, string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            info.ArgumentList.Add("--server");
            info.ArgumentList.Add(url);
            // Its own install: its own saved files and so its own device (guest account).
            info.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataDir;
            process = Process.Start(info);
            process.OutputDataReceived += (_, e) => OnLine(e.Data);
            process.ErrorDataReceived += (_, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        // A screen starts at `show`'s scene line and ends at the command line the player prints for the `help` sent after it.
        void OnLine(string line)
        {
            if (line == null) return;
            lock (gate)
            {
                if (line.StartsWith("scene: "))
                    reading = new StringBuilder();
                else if (line.StartsWith("commands: ") && reading != null)
                {
                    Screen = reading.ToString();
                    reading = null;
                    screens++;
                    return;
                }
                reading?.AppendLine(line);
            }
        }

        public void Send(string line) => process.StandardInput.WriteLine(line);

        // Runs a few frames and asks for the screen; Ready when the whole of it has come back.
        public void Round()
        {
            Send("frames 15");
            Send("show");
            Send("help");
            lock (gate) shows++;
        }

        public bool Ready { get { lock (gate) return screens >= shows; } }

        public void Dispose()
        {
            try { Send("quit"); process.WaitForExit(10000); } catch (IOException) { }
            if (!process.HasExited) process.Kill(true);
        }
    }

    // Both players run frames side by side (the lockstep waits on the other) until each screen shows its text.
    static void Until(PlayerProcess a, string textA, PlayerProcess b, string textB, float seconds = 60f)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        bool doneA = false, doneB = false;
        a.Round();
        b.Round();
        while (!(doneA && doneB))
        {
            Assert.True(DateTime.UtcNow < end, $"timed out waiting for '{textA}' and '{textB}'\n--- A ---\n{a.Screen}\n--- B ---\n{b.Screen}");
            Thread.Sleep(20);
            if (a.Ready) { doneA |= a.Screen.Contains(textA); a.Round(); }
            if (b.Ready) { doneB |= b.Screen.Contains(textB); b.Round(); }
        }
    }

    [Fact]
    public void TwoPlayers_AreMatchedThroughTheRelay_AndPlayTheSameGame_ToAResultBothAgreeOn()
    {
        Server.AiWait = 120;
        string dir = Path.Combine(Path.GetTempPath(), "game-two-players-" + Environment.ProcessId);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        using var a = new PlayerProcess(Url, Path.Combine(dir, "a"));
        using var b = new PlayerProcess(Url, Path.Combine(dir, "b"));
        foreach (var p in new[] { a, b })
        {
            p.Send("tap UIPanel_SelectServer OnButton_Message_Yes");
            p.Send("tap UIPanel_SelectServer OnButton_Message_Yes");
            p.Send("tap UIPanel_Policy OnButton_PopupOK");
            p.Send("tap UIPanel_Login OnButton_ConnectGuest");
        }
        Until(a, "[UIPanel_MainUI]", b, "[UIPanel_MainUI]");
        // A searches from the PVP lobby, B with the lobby's direct battle button.
        a.Send("tap UIPanel_MainUI OnButton_Battle");
        Until(a, "[UIPanel_PVPBattleLobby]", b, "[UIPanel_MainUI]");
        a.Send("tap UIPanel_PVPBattleLobby OnButton_Find");
        b.Send("tap UI_DirectBattle OnButton_Find_Direct");
        Until(a, "[UIPanel_PVPBattleMatching]", b, "[UIPanel_PVPBattleMatching]");
        Until(a, "battle: PLAY", b, "battle: PLAY");

        // A deploys its hero and its units; B leaves its side to its towers.
        a.Send("tap Button_Hero_Frame_1 OnClickHeroDepolyBtnHandler");
        for (int i = 0; i < 6; i++)
            a.Send("tap UIDeckCardDrag#" + (i % 2 + 1) + " OnClickUnitCard");
        Until(a, "battle: PVP_GAMEOVER_WIN", b, "battle: PVP_GAMEOVER_LOSE", 120f);
        Until(a, "m_Label_PlayerRanking", b, "m_Label_PlayerRanking");

        // Each result screen names the other as its enemy, and the server took each side's own report.
        string Name(PlayerProcess p, string label) => Regex.Match(p.Screen, label + ": (\\S+)").Groups[1].Value;
        Assert.Equal(Name(a, "m_Label_PlayerID"), Name(b, "m_Label_EnemyID"));
        Assert.Equal(Name(b, "m_Label_PlayerID"), Name(a, "m_Label_EnemyID"));
        var winner = Server.PlayerByUid(int.Parse(Name(a, "m_Label_PlayerID").Replace("Player", ""))).pvp;
        var loser = Server.PlayerByUid(int.Parse(Name(b, "m_Label_PlayerID").Replace("Player", ""))).pvp;
        Assert.Equal((1, 1, 0), (winner.pc, winner.wsw, winner.wsl));
        Assert.Equal((1, 0, 1), (loser.pc, loser.wsw, loser.wsl));
        Assert.Contains($"m_Label_PlayerRanking: {winner.wp} (+{winner.wp - winner.owp})", a.Screen);
        // Each screen counts the other's points by the client's own rule (RecvPvpInfo.SetData), to the points the server gave.
        Assert.Contains($"m_Label_EnemyRanking: {winner.wp} (+{winner.wp - winner.owp})", b.Screen);
        Assert.Contains($"m_Label_EnemyRanking: {loser.wp} ({loser.wp - loser.owp})", a.Screen);
    }
}
