// Stand-in for the game server's HTTP side: POST <category>/<api>[/<id>] with a JSON body, compact JSON replies.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer;

public class ApiError : Exception
{
    public readonly int Code;
    public ApiError(int code, string message = "") : base(message) { Code = code; }
}

public class Request
{
    public Player P;
    public JObject Body;
    public string Id;
    public string Host;

    public int Int(string key) => Body[key]?.Type is JTokenType.Integer or JTokenType.Float ? Body[key].Value<int>() : int.TryParse((string)Body[key], out var v) ? v : 0;
    public long Long(string key) => Body[key]?.Type is JTokenType.Integer or JTokenType.Float ? Body[key].Value<long>() : long.TryParse((string)Body[key], out var v) ? v : 0;
    public string Str(string key) => Body[key]?.Type == JTokenType.String ? (string)Body[key] : "";
    public List<long> Longs(string key) => Body[key] is JArray a ? a.Select(t => t.Value<long>()).ToList() : new List<long>();
    public List<(int t, int v)> Fees() => Body["fee"] is JArray a ? a.Select(f => ((int)f["t"], (int)f["v"])).ToList() : new List<(int, int)>();
}

public partial class Server
{
    public const int ErrUnknownApi = 100, ErrSession = 101, ErrGold = 102, ErrElixir = 102, ErrDia = 102, ErrHonor = 102, ErrEssence = 102, ErrItem = 102,
        ErrStamina = 102, ErrBadRequest = 103, ErrNotFound = 103, ErrState = 103, ErrPurchase = 104, ErrCoupon = 105, ErrName = 2014;

    readonly Dictionary<string, Func<Request, object>> apis = new();
    HttpListener listener;

    public int HttpPort { get; private set; }

    void StartHttp(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        HttpPort = port;
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch { break; }
                _ = Task.Run(() => Serve(ctx));
            }
        });
    }

    void Serve(HttpListenerContext ctx)
    {
        if (ctx.Request.Url.AbsolutePath.EndsWith("/upload.php")) { Upload(ctx); return; }
        if (ctx.Request.HttpMethod == "GET" && Cdn(ctx)) return;
        string body;
        using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        int status = 200;
        string reply;
        lock (this)
        {
            try
            {
                reply = Handle(ctx.Request.Url.AbsolutePath, body, ctx.Request.Url.Host + ":" + ctx.Request.Url.Port);
            }
            catch (ApiError e)
            {
                status = 400;
                reply = Json(new JObject { ["rs"] = 0, ["sys"] = Sys(), ["error"] = new JObject { ["c"] = e.Code.ToString(), ["m"] = e.Message, ["d"] = "" } });
            }
            catch (Exception e)
            {
                status = 500;
                reply = Json(new JObject { ["rs"] = 0, ["sys"] = Sys(), ["error"] = new JObject { ["c"] = ErrBadRequest.ToString(), ["m"] = e.Message, ["d"] = "" } });
            }
        }
        Log($"{ctx.Request.Url.AbsolutePath} {status} {body} -> {reply}");
        var bytes = Encoding.UTF8.GetBytes(reply);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.Close();
    }

    public string Handle(string path, string body, string host)
    {
        var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2)
            throw new ApiError(ErrUnknownApi, path);
        var key = parts[^2] + "/" + parts[^1];
        string id = null;
        if (!apis.ContainsKey(key) && parts.Length >= 3)
        {
            key = parts[^3] + "/" + parts[^2];
            id = parts[^1];
        }
        if (!apis.TryGetValue(key, out var api))
            throw new ApiError(ErrUnknownApi, key);
        JObject json;
        try { json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body); }
        catch (JsonException) { throw new ApiError(ErrBadRequest, "body is not JSON"); }
        var req = new Request { Body = json, Id = id, Host = host };
        var sid = (string)json["sid"];
        if (!string.IsNullOrEmpty(sid) && bySid.TryGetValue(sid, out var p))
            (req.P = p).seen = Now();
        else if (!NoSession.Contains(key))
            throw new ApiError(ErrSession, "no session");
        var result = api(req);
        return Json(result is JObject o ? o : Ok(result));
    }

    static readonly HashSet<string> NoSession = new() { "game/metainfo", "game/newlogin", "game/login", "game/notice" };

    public static string Json(JToken t) => t.ToString(Formatting.None);

    public JObject Sys() => new() { ["st"] = Now(), ["at"] = Alert == null ? 0 : 1, ["an"] = Alert == null ? 0 : 1, ["sq"] = 0 };

    public JObject Ok(object fields, bool alt = false)
    {
        var o = new JObject { [alt ? "result" : "rs"] = 1, [alt ? "system" : "sys"] = Sys() };
        if (fields != null)
            foreach (var prop in JObject.FromObject(fields, Ser).Properties())
                o[prop.Name] = prop.Value;
        return o;
    }

    public JObject OkAlt(object fields) => Ok(fields, true);

    static readonly JsonSerializer Ser = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });

    public static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public bool Quiet;

    void Log(string s)
    {
        if (!Quiet)
            Console.WriteLine(s.Length > 600 ? s[..600] + "..." : s);
    }
}
