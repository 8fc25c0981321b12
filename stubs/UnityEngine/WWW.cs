// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: real HTTP (and file://) requests run on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

        volatile bool done;
        byte[] data = new byte[0];
        string failure;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null, "GET") { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST") { }

        public WWW(string url, byte[] postData) : this(url, postData, null, "POST") { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, "POST") { }

        WWW(string url, byte[] body, Dictionary<string, string> requestHeaders, string method)
        {
            this.url = url;
            Task.Run(() => Fetch(method, body, requestHeaders));
        }

        async Task Fetch(string method, byte[] body, Dictionary<string, string> requestHeaders)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(5);
                    while (path.StartsWith("//")) path = path.Substring(1);
                    path = Uri.UnescapeDataString(path);
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else failure = "Couldn't open file " + path;
                    return;
                }
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) request.Content = new ByteArrayContent(body);
                if (requestHeaders != null)
                    foreach (var h in requestHeaders)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using HttpResponseMessage response = await client.SendAsync(request);
                data = await response.Content.ReadAsByteArrayAsync();
                var received = new Dictionary<string, string>();
                received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                headers = received;
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public string url { get; }

        public bool isDone => done;

        /// <summary>
        /// This stub jumps from 0 to 1 on completion, unlike Unity, which reports partial download
        /// progress.
        /// </summary>
        public float progress => done ? 1f : 0f;

        public override bool keepWaiting => !done;

        public string error => done ? failure : null;

        public byte[] bytes => done ? data : new byte[0];

        public int size => bytes.Length;

        public string text => done ? Encoding.UTF8.GetString(data) : "";

        public Dictionary<string, string> responseHeaders => done ? headers : new Dictionary<string, string>();

        /// <summary>
        /// This stub always returns a new blank 2×2 texture and ignores the downloaded bytes, while
        /// Unity decodes the downloaded image.
        /// </summary>
        public Texture2D texture => new Texture2D(2, 2);

        /// <summary>
        /// This stub always returns null, while Unity builds an asset bundle from the downloaded
        /// data.
        /// </summary>
        public AssetBundle assetBundle => null;

        /// <summary>
        /// This stub leaves the texture untouched, unlike Unity, which replaces its contents with
        /// the downloaded image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");

        /// <summary>
        /// This stub ignores the hash and caches nothing, while Unity keeps the bundle in its local
        /// cache and reuses it for a matching hash.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----form" + Guid.NewGuid().ToString("N");

        bool Multipart => fields.Any(f => f.fileName != null);

        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded",
        };

        public byte[] data
        {
            get
            {
                var stream = new MemoryStream();
                if (!Multipart)
                {
                    string body = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value))));
                    return Encoding.UTF8.GetBytes(body);
                }
                foreach (var f in fields)
                {
                    string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
                        (f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType : "") + "\r\n\r\n";
                    stream.Write(Encoding.UTF8.GetBytes(head));
                    stream.Write(f.value);
                    stream.Write(Encoding.UTF8.GetBytes("\r\n"));
                }
                stream.Write(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
                return stream.ToArray();
            }
        }
    }
}
