// Stand-in for the game's cdn: the patch files Patcher downloads, made from the project's own tables and language files.
// Table/<resver>/adminTime.bytes and Language/adminLangTime.txt hold the newest change time of those files; each table is
// served in the binary layout the loaders read (tools/TableTool's converter), a table or language file the project has no
// rows for is served empty.
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace GameServer;

public partial class Server
{
    const int ResourceVersion = 1;
    static readonly string[] EmptyTable = { "code", "long" };

    bool Cdn(HttpListenerContext ctx)
    {
        byte[] file = ctx.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries) switch
        {
            ["Table", var version, "adminTime.bytes"] when version == ResourceVersion.ToString() => Version(tablesDir, "*.tsv"),
            ["Table", var version, var name] when version == ResourceVersion.ToString() && name.EndsWith(".bytes") => Table(name[..^6]),
            ["Language", "adminLangTime.txt"] => Version(languageDir, "Language.*.txt"),
            ["Language", var name] when name.EndsWith(".txt") => File.Exists(Path.Combine(languageDir, name)) ? File.ReadAllBytes(Path.Combine(languageDir, name)) : Array.Empty<byte>(),
            _ => null
        };
        if (file == null)
            return false;
        Log($"{ctx.Request.Url.AbsolutePath} 200 ({file.Length} bytes)");
        ctx.Response.ContentType = "application/octet-stream";
        ctx.Response.ContentLength64 = file.Length;
        ctx.Response.OutputStream.Write(file);
        ctx.Response.Close();
        return true;
    }

    static byte[] Version(string dir, string pattern) =>
        Encoding.UTF8.GetBytes(Directory.GetFiles(dir, pattern).Select(File.GetLastWriteTimeUtc).DefaultIfEmpty().Max().ToString("yyyy-MM-dd HH:mm:ss.fff"));

    byte[] Table(string name)
    {
        string path = Path.Combine(tablesDir, name + ".tsv");
        return global::Program.Convert(File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : EmptyTable);
    }

    // What GwFileUtil.CheckMd5Sum adds up over the client's copies of these tables: each character of their MD5 in hex.
    long Purity() => new[] { "equipInfo", "heroInfo", "skillInfo", "structureInfo", "unitInfo" }
        .Sum(name => (long)Convert.ToHexString(MD5.HashData(Table(name))).ToLowerInvariant().Sum(c => c));
}
