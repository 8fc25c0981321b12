using System;
using System.Linq;
using UnityEngine;

// The start: `dotnet run --project player -- --server http://127.0.0.1:8000/` (`--server` again for each further server to choose from), then typed lines stand in for the screen and touch.
public static class Program
{
    public static int Main(string[] args)
    {
        string[] servers = args.Select((a, i) => a == "--server" && i + 1 < args.Length ? args[i + 1] : null).Where(s => s != null).ToArray();
        GameHost.Passing = Console.WriteLine;
        GameHost.Boot(servers.Length > 0 ? servers : new[] { "http://127.0.0.1:8000/" });
        // The start is over when the terms, the login screen or a message (the patch's download question, no server, maintenance) shows, and has filled in.
        GameHost.RunUntil(() => GameHost.Find<UIPanel_Policy>() != null || GameHost.Find<UIPanel_Login>() != null || GameHost.Find<UIPanel_Message>() != null || GameHost.Find<UIPanel_SelectServer>() != null, 30f);
        GameHost.Settle();
        Console.WriteLine("commands: tap <panel or object> <method> [args] | show | frames <n> | tool <Name> [args] | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        GameHost.Quit();
                        return 0;
                    case "show":
                        Console.Write(GameHost.Show());
                        break;
                    case "frames":
                        GameHost.Frames(words.Length > 1 ? int.Parse(words[1]) : 30);
                        break;
                    case "tap" when words.Length >= 3:
                        GameHost.Tap(words[1], words[2], words.Skip(3).ToArray());
                        GameHost.Settle();
                        break;
                    case "tool":
                        Console.Write(Tools.Run(words.Length > 1 ? words[1] : "", words.Skip(2).ToArray()));
                        break;
                    default:
                        Console.WriteLine("commands: tap <panel or object> <method> [args] | show | frames <n> | tool <Name> [args] | quit");
                        break;
                }
            }
            catch (GameHost.NotShown e)
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            if (EngineHost.QuitRequested) break;
        }
        GameHost.Quit();
        return 0;
    }
}
