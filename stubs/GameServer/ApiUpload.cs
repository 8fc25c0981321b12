// Stand-in for the debug upload page (upload.php) that keeps the replay files GameNetworkDebug posts as form data.
using System.Net;
using System.Text;

namespace GameServer;

public partial class Server
{
    public readonly List<(string name, byte[] data)> Uploads = new();

    void Upload(HttpListenerContext ctx)
    {
        using var stream = new MemoryStream();
        ctx.Request.InputStream.CopyTo(stream);
        byte[] body = stream.ToArray();
        string text = Encoding.Latin1.GetString(body);
        string boundary = "--" + ctx.Request.ContentType.Split("boundary=")[1].Trim('"');
        int at = text.IndexOf("filename=\"");
        string reply = "no file";
        if (at >= 0)
        {
            string name = text.Substring(at + 10, text.IndexOf('"', at + 10) - at - 10);
            int start = text.IndexOf("\r\n\r\n", at) + 4;
            int end = text.IndexOf("\r\n" + boundary, start);
            lock (this)
                Uploads.Add((name, body[start..end]));
            reply = "uploaded " + name;
        }
        Log("upload.php " + reply);
        var bytes = Encoding.UTF8.GetBytes(reply);
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.Close();
    }
}
