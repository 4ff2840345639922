// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation, UploadHandler(Raw) and
// UnityEngine.WWWForm: real HTTP through HttpClient (hosts mapped by UnityEngine.StandIn.Http), file:// read from disk.
// The transfer runs off-thread; its results reach the handlers on the main thread when the player loop polls
// (or when isDone is read), and the async operation completes there.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false, UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly ConcurrentQueue<Action> arrived = new ConcurrentQueue<Action>();
        readonly AutoResetEvent arrival = new AutoResetEvent(false);
        Dictionary<string, string> responseHeaders;
        string reason;
        CancellationTokenSource cancel;
        UnityWebRequestAsyncOperation operation;
        bool finished;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// This is stored but never read here: the body always goes out as one ByteArrayContent. In
        /// Unity this flag asks for chunked transfer encoding.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public ulong downloadedBytes { get; private set; }
        /// <summary>
        /// Reading isDone runs Poll, which may block the calling thread for up to 200 ms and runs
        /// the queued handler steps; in Unity, reading isDone only reports the state.
        /// </summary>
        public bool isDone { get { Poll(); return finished; } }
        public float downloadProgress => finished ? 1f : operation == null ? -1f : downloadHandler?.Progress() ?? 0f;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" });
        public static UnityWebRequest Post(string uri, string postData) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWW.EscapeURL(postData ?? ""))) { contentType = "application/x-www-form-urlencoded" });

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetResponseHeader(string name) => responseHeaders != null && responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(timeout * 1000);
            var body = uploadHandler?.data;
            string contentType = uploadHandler == null ? null : uploadHandler.contentType ?? "application/octet-stream";
            var headers = new Dictionary<string, string>(requestHeaders);
            string verb = method, address = url;
            var token = cancel.Token;
            Task.Run(() => Transfer(verb, address, body, contentType, headers, token));
            return operation;
        }

        async Task Transfer(string verb, string address, byte[] body, string contentType, Dictionary<string, string> headers, CancellationToken token)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile || address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    var bytes = File.ReadAllBytes(FilePath(address));
                    Arrive(() => Headers(0, null, new Dictionary<string, string>(), bytes.Length));
                    Arrive(() => Data(bytes));
                    Arrive(() => Finish(null));
                    return;
                }
                for (int hop = 0; ; hop++)
                {
                    // Unity contacts any host. Here, a host that Http.Map neither maps nor finds
                    // to be loopback fails at once with the connect error, and no request is sent.
                    var target = Http.Map(uri);
                    if (target == null) { Arrive(() => Finish("Cannot connect to destination host")); return; }
                    var message = new HttpRequestMessage(new HttpMethod(verb), target);
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    foreach (var h in headers)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                        {
                            message.Content.Headers.Remove(h.Key);
                            message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token);
                    int code = (int)response.StatusCode;
                    if (code is 301 or 302 or 303 or 307 or 308 && response.Headers.Location != null && hop < 32)
                    {
                        uri = new Uri(uri, response.Headers.Location);
                        if (code == 303 || code < 303 && verb == "POST") { verb = "GET"; body = null; }
                        continue;
                    }
                    var got = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in response.Headers) got[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) got[h.Key] = string.Join(", ", h.Value);
                    long length = response.Content.Headers.ContentLength ?? -1;
                    string phrase = response.ReasonPhrase;
                    Arrive(() => Headers(code, phrase, got, length));
                    using var stream = await response.Content.ReadAsStreamAsync(token);
                    var buffer = new byte[64 * 1024];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        var chunk = new byte[n];
                        Buffer.BlockCopy(buffer, 0, chunk, 0, n);
                        Arrive(() => Data(chunk));
                    }
                    Arrive(() => Finish(null));
                    return;
                }
            }
            catch (OperationCanceledException) { Arrive(() => Finish("Request timeout")); }
            catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.NameResolutionError) { Arrive(() => Finish("Cannot resolve destination host")); }
            catch (UriFormatException) { Arrive(() => Finish("Malformed URL")); }
            catch (Exception) { Arrive(() => Finish("Cannot connect to destination host")); }
        }

        internal static string FilePath(string fileUrl)
        {
            string path = Uri.UnescapeDataString(fileUrl.Substring(fileUrl.IndexOf(':') + 1));
            while (path.StartsWith("//")) path = path.Substring(1);
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            return path;
        }

        void Headers(long code, string phrase, Dictionary<string, string> headers, long length)
        {
            responseCode = code;
            reason = phrase;
            responseHeaders = headers;
            if (length >= 0) downloadHandler?.Length(length);
        }

        void Data(byte[] chunk)
        {
            downloadedBytes += (ulong)chunk.Length;
            if (downloadHandler != null && !downloadHandler.Receive(chunk))
            {
                cancel.Cancel();
                Finish("Data Processing Error, see Download Handler error");
            }
        }

        void Finish(string failure)
        {
            if (finished) return;
            if (failure != null) { error = failure; isNetworkError = true; }
            else
            {
                if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + reason;
                downloadHandler?.Complete();
            }
            finished = true;
            operation.Finish();
        }

        void Arrive(Action step) { arrived.Enqueue(step); arrival.Set(); }

        // Hands what the transfer has delivered so far to the handlers; main thread only (the player loop polls the
        // pending operation once a frame). As frames take no real time here, it first waits a little for news.
        internal void Poll()
        {
            if (finished || operation == null) return;
            if (arrived.IsEmpty) arrival.WaitOne(200);
            while (!finished && arrived.TryDequeue(out var step)) step();
        }

        public void Abort()
        {
            if (operation == null || finished) return;
            cancel.Cancel();
            Finish("Request aborted");
            downloadHandler?.Aborted();
        }

        public void Dispose()
        {
            Abort();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        internal override void Poll()
        {
            webRequest.Poll();
            progressValue = webRequest.downloadProgress;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] data;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        internal byte[] data => Encoding.UTF8.GetBytes(fields.ToString());
    }
}
