// Stands in for UnityWebRequest and WWW: plain HTTP through System.Net (http_proxy honoured; loopback and no_proxy hosts go direct).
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
        public byte[] data => bytes;
        public string text => Encoding.UTF8.GetString(bytes);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public sealed partial class DownloadHandlerBuffer : DownloadHandler { }
    public sealed partial class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture => null;
        public static Texture2D GetContent(UnityWebRequest www) => null;
    }

    public partial class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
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
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbHEAD = "HEAD";
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => isDone ? 1 : 0;
        public float uploadProgress => isDone ? 1 : 0;
        public ulong downloadedBytes => (ulong)(downloadHandler?.bytes.Length ?? 0);
        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, string postData) => Post(uri, postData, "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(string uri, string postData, string contentType) => Post(uri, Encoding.UTF8.GetBytes(postData ?? ""), contentType);
        static UnityWebRequest Post(string uri, byte[] body, string contentType) =>
            new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });
        public static UnityWebRequest Post(string uri, WWWForm form) => Post(uri, form.data, form.headers["Content-Type"]);
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) { var f = new WWWForm(); foreach (var kv in formFields) f.AddField(kv.Key, kv.Value); return Post(uri, f); }
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public string GetRequestHeader(string name) => headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => responseHeaders.FirstOrDefault(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;
        public void Abort() { }
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this, done = false };
            Task.Run(() =>
            {
                var r = Http.Send(url, method, headers, uploadHandler?.payload, uploadHandler?.contentType, timeout);
                Runtime.posted.Enqueue(() =>
                {
                    responseCode = r.code;
                    error = r.error;
                    responseHeaders = r.headers;
                    result = r.error == null ? Result.Success : r.code > 0 ? Result.ProtocolError : Result.ConnectionError;
                    if (downloadHandler != null) { downloadHandler.bytes = r.body; downloadHandler.isDone = true; }
                    isDone = true;
                    op.Complete();
                });
            });
            return op;
        }
        [Obsolete] public UnityWebRequestAsyncOperation Send() => SendWebRequest();
    }

    static class Http
    {
        internal class Reply { public long code; public string error; public byte[] body = new byte[0]; public Dictionary<string, string> headers = new Dictionary<string, string>(); }

        static IWebProxy Proxy(Uri uri)
        {
            var p = Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "https_proxy" : "http_proxy") ?? Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "HTTPS_PROXY" : "HTTP_PROXY");
            if (string.IsNullOrEmpty(p) || uri.IsLoopback) return null;
            var none = (Environment.GetEnvironmentVariable("no_proxy") ?? Environment.GetEnvironmentVariable("NO_PROXY") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (none.Any(n => { n = n.Trim().TrimStart('.'); return n == "*" || uri.Host == n || uri.Host.EndsWith("." + n); })) return null;
            return new WebProxy(p.Contains("://") ? p : "http://" + p);
        }

        internal static Reply Send(string url, string method, Dictionary<string, string> headers, byte[] body, string contentType, int timeout)
        {
            var reply = new Reply();
            try
            {
                var uri = new Uri(url);
                var req = (HttpWebRequest)WebRequest.Create(uri);
                req.Method = method;
                req.Proxy = Proxy(uri);
                if (timeout > 0) req.Timeout = req.ReadWriteTimeout = timeout * 1000;
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
                    else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase)) req.Accept = h.Value;
                    else req.Headers[h.Key] = h.Value;
                }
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
                    foreach (string k in res.Headers.AllKeys) reply.headers[k] = res.Headers[k];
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
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }
        public WWW(string url, byte[] postData)
        {
            request = postData == null ? Networking.UnityWebRequest.Get(url) : Networking.UnityWebRequest.Post(url, new WWWForm());
            if (postData != null) request.uploadHandler = new Networking.UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" };
            request.SendWebRequest();
        }
        public string url => request.url;
        public bool isDone => request.isDone;
        public string error => request.error;
        public string text => request.isDone ? request.downloadHandler.text : "";
        public byte[] bytes => request.isDone ? request.downloadHandler.data : new byte[0];
        public Texture2D texture => null;
        public float progress => isDone ? 1 : 0;
        public override bool keepWaiting => !request.isDone;
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public void Dispose() { }
    }

    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) => default;
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public partial class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
        public bool IsValid() => true;
        public GameObject[] GetRootGameObjects() => Host.Roots.Where(g => !g.dontDestroy).ToArray();
    }

    public static partial class SceneManager
    {
        static Scene active = new Scene { name = "Main", buildIndex = 0 };
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => active;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var g in active.GetRootGameObjects()) Object.Destroy(g);
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}

namespace UnityEngine.Rendering
{
    public sealed partial class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}

namespace UnityEngine.Playables
{
    public partial class PlayableDirector : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.Analytics
{
    public static partial class AnalyticsEvent
    {
        public static void Custom(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData = null) { }
    }
}
