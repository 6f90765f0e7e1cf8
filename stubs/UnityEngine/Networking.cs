// Stands in for UnityWebRequest and WWWForm: plain HTTP through System.Net (http_proxy honoured; loopback and no_proxy hosts go direct).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : IDisposable
    {
        internal byte[] bytes = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public sealed partial class DownloadHandlerBuffer : DownloadHandler { }

    public partial class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        static UnityWebRequest Post(string uri, byte[] body, string contentType) =>
            new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });
        public static UnityWebRequest Post(string uri, WWWForm form) => Post(uri, form.data, form.headers["Content-Type"]);
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A request can be sent again here, and each call starts a new transfer, unlike Unity,
            // which throws when SendWebRequest is called on a request that has already been sent.
            var op = new UnityWebRequestAsyncOperation { webRequest = this, done = false };
            Task.Run(() =>
            {
                var r = Http.Send(url, method, uploadHandler?.payload, uploadHandler?.contentType, timeout);
                Runtime.posted.Enqueue(() =>
                {
                    responseCode = r.code;
                    error = r.error;
                    // DataProcessingError is never produced here, unlike Unity, which reports it
                    // when the download handler fails to process the data.
                    result = r.error == null ? Result.Success : r.code > 0 ? Result.ProtocolError : Result.ConnectionError;
                    if (downloadHandler != null) { downloadHandler.bytes = r.body; downloadHandler.isDone = true; }
                    isDone = true;
                    op.Complete();
                });
            });
            return op;
        }
    }

    static class Http
    {
        internal class Reply { public long code; public string error; public byte[] body = new byte[0]; }

        static IWebProxy Proxy(Uri uri)
        {
            var p = Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "https_proxy" : "http_proxy") ?? Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "HTTPS_PROXY" : "HTTP_PROXY");
            if (string.IsNullOrEmpty(p) || uri.IsLoopback) return null;
            var none = (Environment.GetEnvironmentVariable("no_proxy") ?? Environment.GetEnvironmentVariable("NO_PROXY") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (none.Any(n => { n = n.Trim().TrimStart('.'); return n == "*" || uri.Host == n || uri.Host.EndsWith("." + n); })) return null;
            return new WebProxy(p.Contains("://") ? p : "http://" + p);
        }

        internal static Reply Send(string url, string method, byte[] body, string contentType, int timeout)
        {
            var reply = new Reply();
            try
            {
                var uri = new Uri(url);
                var req = (HttpWebRequest)WebRequest.Create(uri);
                req.Method = method;
                req.Proxy = Proxy(uri);
                if (timeout > 0) req.Timeout = req.ReadWriteTimeout = timeout * 1000;
                if (body != null)
                {
                    req.ContentType = contentType ?? "application/octet-stream";
                    req.ContentLength = body.Length;
                    using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse res;
                try { res = (HttpWebResponse)req.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r) { res = r; }
                using (res)
                {
                    reply.code = (long)res.StatusCode;
                    using (var ms = new MemoryStream()) { res.GetResponseStream()?.CopyTo(ms); reply.body = ms.ToArray(); }
                    if (reply.code >= 400) reply.error = $"HTTP/1.1 {reply.code} {res.StatusDescription}";
                }
            }
            catch (Exception e) { reply.error = e is WebException w ? w.Status == WebExceptionStatus.Timeout ? "Request timeout" : "Cannot connect to destination host" : e.Message; }
            return reply;
        }
    }
}

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        /// <summary>
        /// Call does nothing and GetStatic below always gives the default value, unlike Unity,
        /// which calls into Java through JNI on Android.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// The namespaces below hold one type each so that the scripts' using lines resolve.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}

namespace UnityEngine.Rendering
{
    public sealed partial class SortingGroup : Behaviour { }
}

namespace UnityEngine.Playables
{
    public partial class PlayableDirector : Behaviour { }
}

namespace UnityEngine.Analytics
{
    public static partial class AnalyticsEvent { }
}
