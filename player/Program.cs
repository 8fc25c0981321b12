using System;
using System.Linq;
using UnityEngine;

// The start: `dotnet run --project player -- --server http://127.0.0.1:8000/`, then typed lines stand in for the screen and touch.
public static class Program
{
    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--server");
        string server = at >= 0 && at + 1 < args.Length ? args[at + 1] : "http://127.0.0.1:8000/";
        GameHost.Boot(server);
        GameHost.Frames(120);
        Console.WriteLine("commands: tap <panel or object> <method> [args] | show | frames <n> | quit");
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
                        return 0;
                    case "show":
                        Console.Write(GameHost.Show());
                        break;
                    case "frames":
                        GameHost.Frames(words.Length > 1 ? int.Parse(words[1]) : 30);
                        break;
                    case "tap" when words.Length >= 3:
                        GameHost.Tap(words[1], words[2], words.Skip(3).ToArray());
                        GameHost.Frames(60);
                        break;
                    case "tool":
                        Console.Write(Tools.Run(words.Length > 1 ? words[1] : "", words.Skip(2).ToArray()));
                        break;
                    default:
                        Console.WriteLine("commands: tap <panel or object> <method> [args] | show | frames <n> | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            if (EngineHost.QuitRequested) return 0;
        }
        return 0;
    }
}
