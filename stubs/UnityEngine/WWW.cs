// Stand-in for Unity's WWW, WWWForm, AssetBundle and Caching: real HTTP (and file://) on a background task.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebReply
    {
        public byte[] bytes = new byte[0];
        public string error;
        public long code;
    }

    // Sends requests for WWW and UnityWebRequest. GAME_SERVER_URL replaces scheme, host and port of http(s) addresses.
    internal static class WebTransport
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(100) };

        public static string Rewrite(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || url == null) return url;
            int s = url.IndexOf("://", StringComparison.Ordinal);
            if (s < 0) return url;
            string scheme = url.Substring(0, s).ToLowerInvariant();
            if (scheme != "http" && scheme != "https") return url;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, s + 3);
            string rest = end < 0 ? "" : url.Substring(end);
            string root = Uri.TryCreate(server, UriKind.Absolute, out Uri u) ? u.GetLeftPart(UriPartial.Authority) : server.TrimEnd('/');
            return root + rest;
        }

        public static Task<WebReply> Send(string method, string url, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, CancellationToken cancel)
        {
            return Task.Run(async () =>
            {
                var reply = new WebReply();
                try
                {
                    if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url, reply);
                    else await SendHttp(method, Rewrite(url), body, headers, reply, cancel);
                }
                catch (OperationCanceledException) { reply.error = "Request aborted"; }
                catch (Exception e) { reply.error = "Cannot connect to destination host (" + e.Message + ")"; }
                return reply;
            });
        }

        static void ReadFile(string url, WebReply reply)
        {
            string path = Uri.UnescapeDataString(url.Substring(7));
            if (path.Length > 3 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            if (File.Exists(path)) { reply.bytes = File.ReadAllBytes(path); reply.code = 200; }
            else reply.error = "Couldn't open file " + path;
        }

        static async Task SendHttp(string method, string url, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, WebReply reply, CancellationToken cancel)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                reply.error = "<url> malformed";
                return;
            }
            using var req = new HttpRequestMessage(new HttpMethod(method), uri);
            string contentType = null;
            if (headers != null)
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            if (body != null)
            {
                req.Content = new ByteArrayContent(body);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
            }
            using var resp = await client.SendAsync(req, cancel);
            reply.bytes = await resp.Content.ReadAsByteArrayAsync(cancel);
            reply.code = (long)resp.StatusCode;
            if (reply.code >= 400) reply.error = reply.code + " " + resp.ReasonPhrase;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile WebReply reply;

        readonly string url;

        public WWW(string url) : this(url, null, (IEnumerable<KeyValuePair<string, string>>)null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToPairs(headers)) { }

        WWW(string url, byte[] postData, IEnumerable<KeyValuePair<string, string>> headers)
        {
            this.url = url;
            var sent = WebTransport.Send(postData == null ? "GET" : "POST", url, postData, headers, cancel.Token);
            sent.ContinueWith(t => reply = t.Result, TaskContinuationOptions.ExecuteSynchronously);
        }

        static List<KeyValuePair<string, string>> ToPairs(Hashtable h)
        {
            var list = new List<KeyValuePair<string, string>>();
            if (h != null) foreach (DictionaryEntry e in h) list.Add(new KeyValuePair<string, string>(e.Key.ToString(), e.Value?.ToString()));
            return list;
        }

        public bool isDone => reply != null;
        /// <summary>
        /// progress jumps from 0 to 1 when the reply arrives, unlike Unity, which reports partial
        /// download progress.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;
        public string error => reply?.error;
        public byte[] bytes => reply?.bytes ?? new byte[0];

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); if (bytes.Length > 0) t.LoadImage(bytes); return t; }
        }

        public AssetBundle assetBundle => isDone && error == null ? new AssetBundle { name = url } : null;

        /// <summary>
        /// The version is ignored and nothing is cached: each call downloads anew, unlike Unity,
        /// which reuses a stored bundle of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        public static string UnEscapeURL(string s) => s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));

        public void Dispose() => cancel.Cancel();
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        bool binary;
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            binary = true;
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = binary ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void W(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (!binary)
                {
                    for (int i = 0; i < fields.Count; i++)
                        W((i > 0 ? "&" : "") + Uri.EscapeDataString(fields[i].name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(fields[i].data)));
                    return ms.ToArray();
                }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    if (f.file != null) W("; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime);
                    else W("\r\nContent-Type: text/plain; charset=\"utf-8\"");
                    W("\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    // Bundles are built by the Unity editor and cannot be read here: a loaded bundle holds no assets.
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name, Type type) => null;
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        public static bool ready => true;
        /// <summary>
        /// Always false, and ClearCache does nothing, since this stub keeps no cache; Unity's
        /// Caching tracks bundles actually stored.
        /// </summary>
        public static bool IsVersionCached(string url, int version) => false;
        public static bool ClearCache() => true;
    }
}
