// Stand-in for the game's servers (the real ones are never contacted): the CDN and its domain list, the resource API
// (api.php/v3/rs, api.php/v3/get_file_url, api.php/UserNet/bakDomain), the save API (V2/Chinese/Game/gameSave, getGame)
// and the video API (api.php/v4/get_video_project, get_ott_videolist). It listens on 127.0.0.1 and answers from what it
// is sent and what its folder holds; the host name is ignored, the path chooses the answer:
//   GET/HEAD <path>              the file <folder>/<path> (a "Range: bytes=a-b" request gets 206 and those bytes)
//   apijson/3d/resourse_2_0.json the domain list {"data":[{"domian":["https://..",..]}]}; rs answers its first domain,
//                                bakDomain the others (both want the form field platform)
//   get_file_url                 form AccessKey, Expires, Signature: the key must be one of <folder>/AccessKeys.json
//                                ({"<access key>":"<secret key>"}) and Expires (unix seconds) not past; the answer
//                                {"data":[{"url":"<path>"}]} is the path, within some file's path under the folder,
//                                whose signature (made as TalmenixSigner makes it, with that key) equals the one sent
//   gameSave / getGame           JSON {"ServerData":".."} kept in memory; getGame gives back the last one
//   get_video_project            {"status":"1","data":<videos/projects.json>}; get_ott_videolist (form id) the same
//                                with videos/<id>.json
// The engine stand-in sends the game's fixed host names here through UNITY_STANDIN_HOSTS ("*.example=127.0.0.1:<port>").
// www/ here is such a folder: the CDN copy of the manifest's downloadable bundle, the domain list, the key pair of
// Assets/Resources/RequestDownload and a video list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public static class Server
    {
        const string DomainList = "apijson/3d/resourse_2_0.json";
        static HttpListener listener;
        static string root, saved;

        // Starts serving the folder; port 0 takes a free one. Returns the port.
        public static int Start(string folder, int port = 0)
        {
            Stop();
            root = Path.GetFullPath(folder);
            saved = null;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var l = listener;
            new Thread(() =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext c;
                    try { c = l.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(c));
                }
            }) { IsBackground = true }.Start();
            return port;
        }

        public static void Stop()
        {
            listener?.Close();
            listener = null;
        }

        static void Handle(HttpListenerContext c)
        {
            try
            {
                var path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/');
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                switch (path)
                {
                    case "api.php/v3/rs":
                        var first = form["platform"] == null ? null : Domains().FirstOrDefault();
                        Json(c, first == null ? Refuse("no domain") : Ok(new { domian = first }));
                        break;
                    case "api.php/UserNet/bakDomain/flag/1":
                        Json(c, form["platform"] == null ? Refuse("no platform") : Ok(new { bk = Domains().Skip(1) }));
                        break;
                    case "api.php/v3/get_file_url":
                        var url = SignedPath(form["AccessKey"], form["Expires"], form["Signature"]);
                        Json(c, url == null ? Refuse("signature refused") : Ok(new { url = Uri.EscapeUriString(url) }));
                        break;
                    case "V2/Chinese/Game/gameSave":
                        var data = Field(Read(body), "ServerData")?.GetString();
                        if (data != null) saved = data;
                        Json(c, data == null ? Refuse("no ServerData") : new { status = 1 });
                        break;
                    case "V2/Chinese/Game/getGame":
                        Json(c, saved == null ? Refuse("nothing saved") : Ok(new { ServerData = saved }));
                        break;
                    case "api.php/v4/get_video_project":
                        Videos(c, "projects");
                        break;
                    case "api.php/v4/get_ott_videolist":
                        Videos(c, int.TryParse(form["id"], out var id) ? id.ToString() : null);
                        break;
                    default:
                        File(c, path);
                        break;
                }
            }
            catch (Exception e)
            {
                c.Response.StatusCode = 500;
                Console.Error.WriteLine("[GameServer] " + e.Message);
            }
            finally { c.Response.Close(); }
        }

        static object Ok(object item) => new { status = 1, info = "ok", data = new[] { item } };
        static object Refuse(string why) => new { status = 0, info = why, data = new object[0] };

        static void Json(HttpListenerContext c, object answer)
        {
            var bytes = JsonSerializer.SerializeToUtf8Bytes(answer);
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static JsonElement? Read(string json)
        {
            try { using var doc = JsonDocument.Parse(json); return doc.RootElement.Clone(); }
            catch (JsonException) { return null; }
        }

        static string Local(string path)
        {
            var full = Path.GetFullPath(Path.Combine(root, path));
            return full.StartsWith(root + Path.DirectorySeparatorChar) && System.IO.File.Exists(full) ? full : null;
        }

        static JsonElement? Field(JsonElement? e, string name) =>
            e?.ValueKind == JsonValueKind.Object && e.Value.TryGetProperty(name, out var v) ? v : null;

        static JsonElement? ReadFile(string path) => Local(path) is string f ? Read(System.IO.File.ReadAllText(f)) : null;

        static IEnumerable<string> Domains() =>
            Field(ReadFile(DomainList), "data") is JsonElement data && data.ValueKind == JsonValueKind.Array && data.GetArrayLength() > 0
                && Field(data[0], "domian") is JsonElement list && list.ValueKind == JsonValueKind.Array
                ? list.EnumerateArray().Select(d => d.GetString()).ToArray()
                : new string[0];

        static void Videos(HttpListenerContext c, string name)
        {
            var list = name == null ? null : ReadFile("videos/" + name + ".json");
            Json(c, list == null ? (object)new { status = "0", info = "not found", data = new object[0] } : new { status = "1", info = "ok", data = list });
        }

        // The path whose signature, made as the client's signer makes it, is the one sent.
        static string SignedPath(string accessKey, string expiresText, string signature)
        {
            var keys = ReadFile("AccessKeys.json");
            if (accessKey == null || signature == null || !(Field(keys, accessKey) is JsonElement secret)
                || !ulong.TryParse(expiresText, out var expires) || expires < (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                return null;
            var files = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(root, f).Replace('\\', '/'));
            return files.SelectMany(f => f.Split('/').Select((_, i) => string.Join("/", f.Split('/').Skip(i))))
                .FirstOrDefault(p => Sign(p, expires, secret.GetString()) == signature);
        }

        static string Sign(string path, ulong expires, string secretKey)
        {
            var text = "19700101|" + expires + "|" + Uri.EscapeUriString(path) + "|" + Convert.ToBase64String(Encoding.UTF8.GetBytes(secretKey));
            var random = new Random((int)expires);
            int count = random.Next(20, 50);
            var sign = new StringBuilder(text);
            var swaps = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                int a = random.Next(0, text.Length), b = random.Next(0, text.Length);
                (sign[a], sign[b]) = (sign[b], sign[a]);
                swaps.Append(a.ToString("000")).Append(b.ToString("000"));
            }
            return sign.Append(swaps).Append(count.ToString("000")).ToString();
        }

        static void File(HttpListenerContext c, string path)
        {
            var file = Local(path);
            if (file == null) { c.Response.StatusCode = 404; return; }
            var bytes = System.IO.File.ReadAllBytes(file);
            long from = 0, to = bytes.Length - 1;
            var range = c.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                var parts = range.Substring(6).Split('-');
                from = long.Parse(parts[0]);
                if (parts[1] != "") to = Math.Min(to, long.Parse(parts[1]));
                if (from > to) { c.Response.StatusCode = 416; return; }
                c.Response.StatusCode = 206;
                c.Response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + bytes.Length);
            }
            c.Response.ContentLength64 = to - from + 1;
            if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(bytes, (int)from, (int)(to - from + 1));
        }
    }
}
