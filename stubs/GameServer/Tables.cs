// Stand-in for the game server's table access: reads the client's tab-separated table sources (names, types, rows).
using System.Text.RegularExpressions;

namespace GameServer;

public class Tables
{
    readonly Dictionary<string, List<Dictionary<string, string>>> tables = new(StringComparer.OrdinalIgnoreCase);
    readonly string dir;

    public Tables(string dir) { this.dir = dir; }

    public List<Dictionary<string, string>> Rows(string name)
    {
        if (tables.TryGetValue(name, out var rows))
            return rows;
        rows = new List<Dictionary<string, string>>();
        var path = dir == null ? null : Path.Combine(dir, name + ".tsv");
        if (path != null && File.Exists(path))
        {
            var lines = File.ReadAllLines(path);
            if (lines.Length > 0)
            {
                var names = lines[0].Split('\t');
                foreach (var line in lines.Skip(2))
                {
                    if (line.Trim().Length == 0) continue;
                    var cells = line.Split('\t');
                    var row = new Dictionary<string, string>();
                    for (int i = 0; i < names.Length; i++)
                        row[names[i].Trim()] = i < cells.Length ? cells[i].Trim() : "";
                    rows.Add(row);
                }
            }
        }
        tables[name] = rows;
        return rows;
    }

    public Dictionary<string, string> Row(string name, long code) =>
        Rows(name).FirstOrDefault(r => r.TryGetValue("code", out var c) && long.TryParse(c, out var v) && v == code);

    public static long Long(Dictionary<string, string> row, string col) =>
        row != null && row.TryGetValue(col, out var s) && long.TryParse(s, out var v) ? v : 0;

    public static int Int(Dictionary<string, string> row, string col) => (int)Long(row, col);

    public static List<long> Longs(Dictionary<string, string> row, string col) =>
        row != null && row.TryGetValue(col, out var s) ? Regex.Matches(s, @"-?\d+").Select(m => long.Parse(m.Value)).ToList() : new List<long>();

    public List<long> Codes(string name) =>
        Rows(name).Select(r => Long(r, "code")).Where(c => c != 0).OrderBy(c => c).ToList();
}
