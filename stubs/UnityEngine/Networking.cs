// Stand-in for UnityEngine.Networking (UnityWebRequest, UnityWebRequestAsyncOperation, DownloadHandler(s), UploadHandler(s)): real HTTP with HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received = new byte[0];

        public byte[] data => received;

        public string text => Encoding.UTF8.GetString(received);

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle => null;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data => payload;

        public string contentType { get; set; }

        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => payload = data;
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbHEAD = "HEAD";

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        volatile bool done;
        string failure;
        bool httpFailure;

        public UnityWebRequest() { }

        public UnityWebRequest(string url) => this.url = url;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));

        public static UnityWebRequest Post(string uri, string postData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)));
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (var h in formData.headers) request.SetRequestHeader(h.Key, h.Value);
            return request;
        }

        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(), null);

        public string url { get; set; }

        public string method { get; set; } = kHttpVerbGET;

        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public bool isDone => done;

        public bool isNetworkError => done && failure != null && !httpFailure;

        public bool isHttpError => done && httpFailure;

        public string error => done ? failure : null;

        public long responseCode { get; private set; }

        public ulong downloadedBytes => (ulong)(downloadHandler?.data.Length ?? 0);

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public string GetResponseHeader(string name) =>
            responseHeaders.FirstOrDefault(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        public Dictionary<string, string> GetResponseHeaders() => done ? responseHeaders : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(async () =>
            {
                await Fetch();
                done = true;
                operation.Complete();
            });
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(5));
                    while (path.StartsWith("//")) path = path.Substring(1);
                    if (File.Exists(path))
                    {
                        responseCode = 200;
                        if (downloadHandler != null) downloadHandler.received = File.ReadAllBytes(path);
                    }
                    else failure = "Cannot connect to destination host";
                    return;
                }
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (uploadHandler.contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var h in requestHeaders)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using var cancel = new CancellationTokenSource();
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                using HttpResponseMessage response = await WWW.client.SendAsync(request, cancel.Token);
                byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                responseCode = (long)response.StatusCode;
                responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
                if (downloadHandler != null) downloadHandler.received = body;
                if ((int)response.StatusCode >= 400)
                {
                    httpFailure = true;
                    failure = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                failure = "Request timeout";
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
        }

        public void Dispose() { }
    }
}
